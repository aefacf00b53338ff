/*
 * Central sound player. Each Play method first checks that its source's object is active in the
 * hierarchy, so it skips a source whose object or any parent is disabled. Normal and fever music
 * are swapped by stopping one source and enabling the other. Repeated triggers are handled per
 * sound: scratches alternate between two clips, the coin pickup keeps a single sound going while
 * calls keep arriving, the gem pickup is limited by a frame countdown, and spin jumps ahead in its
 * clip instead of restarting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundControl : MonoBehaviour
{
    public GameObject _BGM;
    public GameObject _SFX;
    public AudioSource _Ads_BGM;
    public AudioSource _Ads_BGMFEVER;
    public AudioSource _Ads_Scratch;
    public AudioClip[] _Arr_ScratchClip;
    public AudioClip[] _Arr_CatScratchClip;
    /// <summary>
    /// Shared by both scratch methods, so regular and cat scratches advance the same two-step
    /// alternation.
    /// </summary>
    bool _ScratchFlag = false;
    public AudioSource _Ads_FirstPrize;

    public AudioSource _Ads_CatSFX;
    public AudioClip[] _Arr_CatSFXClip;

    public AudioSource _Ads_Stamp;
    public AudioSource _Ads_CoinGet;
    public AudioSource _Ads_CoinAppear;
    public AudioSource _Ads_Gem;
    public AudioClip _AudioClip_GemGet;
    public AudioClip _AudioClip_GemAppear;

    public AudioSource _Ads_ButtonSFX;
    public AudioClip _AudioClip_BtnOK;
    public AudioClip _AudioClip_BtnClassUp;
    public AudioClip _AudioClip_BtnPurchase;

    public AudioSource _Ads_Success;
    public AudioClip _AudioClip_Success;
    public AudioClip _AudioClip_ChangeSpoon;

    public AudioSource _Ads_Spin;

    public AudioSource _Ads_Rabbit;

    /// <summary>
    /// Frames left before the coin pickup sound stops; each PlayCoinGetSFX call refills it to 30.
    /// </summary>
    int _Int_CoinGetCount = 0;
    /// <summary>
    /// Frames left before another gem pickup sound may start.
    /// </summary>
    int _Int_GemGetCount = 0;

    public void SetOn_BGM(bool value)
    {
        if (value)
            _BGM.SetActive(true);

        else
            _BGM.SetActive(false);
    }
    public void SetOn_SFX(bool value)
    {
        if (value)
            _SFX.SetActive(true);

        else
            _SFX.SetActive(false);
    }

    public void PlayBGM()
    {
        _Ads_BGM.Play();
        // Disabling the fever source's object stops the fever track along with it.
        _Ads_BGMFEVER.gameObject.SetActive(false);
    }
    public void PlayFeverBGM()
    {
        // Normal music is stopped first so the two tracks never overlap.
        _Ads_BGM.Stop();
        _Ads_BGMFEVER.gameObject.SetActive(true);
        _Ads_BGMFEVER.Play();
    }

    public void PlayScratchSFX()
    {
        if (_Ads_Scratch.gameObject.activeInHierarchy)
        {
            // The flag flips before a clip is chosen, so starting from false, successive calls
            // play clip 0, 1, 0, 1 and so on.
            _ScratchFlag = !_ScratchFlag;
            if (_ScratchFlag)
                _Ads_Scratch.clip = _Arr_ScratchClip[0];

            else
                _Ads_Scratch.clip = _Arr_ScratchClip[1];

            // Play restarts the source even while it is playing, so rapid scratches cut each other
            // off.
            _Ads_Scratch.Play();
        }
    }
    public void PlayCatScratchSFX()
    {
        if (_Ads_Scratch.gameObject.activeInHierarchy)
        {
            // Unlike the regular scratch, a cat scratch waits for the current clip to finish
            // instead of interrupting it.
            if (!_Ads_Scratch.isPlaying)
            {
                _ScratchFlag = !_ScratchFlag;
                if (_ScratchFlag)
                    _Ads_Scratch.clip = _Arr_CatScratchClip[0];

                else
                    _Ads_Scratch.clip = _Arr_CatScratchClip[1];

                _Ads_Scratch.Play();
            }
        }
    }

    public void PlayeFirstPrizeSFX()
    {
        if (_Ads_FirstPrize.gameObject.activeInHierarchy)
            _Ads_FirstPrize.Play();
    }
    public void PlayCatSFX()
    {
        if (_Ads_CatSFX.gameObject.activeInHierarchy)
        {
            // Integer Random.Range excludes its upper bound, so any clip in the array can be
            // picked but never an index past the end.
            _Ads_CatSFX.clip = _Arr_CatSFXClip[Random.Range(0, _Arr_CatSFXClip.Length)];
            _Ads_CatSFX.Play();
        }
    }

    public void PlayStampSFX()
    {
        if (_Ads_Stamp.gameObject.activeInHierarchy)
        {
            _Ads_Stamp.Play();
        }
    }

    public void PlayCoinGetSFX()
    {
        if (_Ads_CoinGet.gameObject.activeInHierarchy)
        {
            // Only a call made while the counter is empty starts the coroutine. Later calls just
            // refill the counter to 30 frames, keeping the one sound playing. For example, calls
            // every 10 frames keep it going until 30 frames after the last call.
            if (_Int_CoinGetCount <= 0)
            {
                _Int_CoinGetCount = 30;
                StartCoroutine(CoinGetCount());
            }
            else {
                _Int_CoinGetCount = 30;
            }
        }
    }
    public void PlayCoinAppearSFX()
    {
        if (_Ads_CoinAppear.gameObject.activeInHierarchy)
        {
            _Ads_CoinAppear.Play();
        }
    }
    IEnumerator CoinGetCount()
    {
        _Ads_CoinGet.Play();
        // The loop also ends early if the source's object is deactivated.
        while (_Int_CoinGetCount > 0 && _Ads_CoinGet.gameObject.activeInHierarchy)
        {
            _Int_CoinGetCount--;
            yield return null;
        }
        // Cleared so that the next call starts the sound again after an early stop.
        _Int_CoinGetCount = 0;
        // Stopping here ends the single long play once calls stop arriving.
        _Ads_CoinGet.Stop();
    }

    IEnumerator GemGetCoun()
    {
        // The post-decrement means a counter of 10 yields 10 times and then ends at -1. This
        // allows a new gem sound at most about once every 10 frames.
        while ((_Int_GemGetCount--) > 0)
            yield return null;
    }
    public void PlayGemGetSFX()
    {
        // Calls made during the countdown are dropped, not queued.
        if (_Ads_Gem.gameObject.activeInHierarchy && _Int_GemGetCount <= 0)
        {
            _Int_GemGetCount = 10;
            StartCoroutine(GemGetCoun());
            // Gem get and gem appear share one source, so either sound cuts the other off.
            _Ads_Gem.clip = _AudioClip_GemGet;
            _Ads_Gem.Play();
        }
    }
    public void PlayGemAppearSFX()
    {
        if (_Ads_Gem.gameObject.activeInHierarchy)
        {
            _Ads_Gem.clip = _AudioClip_GemAppear;
            _Ads_Gem.Play();
        }
    }

    public void PlayButtonSFX_OK()
    {
        // All three button sounds share one source, so a new click replaces whatever button clip
        // is playing.
        if (_Ads_ButtonSFX.gameObject.activeInHierarchy)
        {
            _Ads_ButtonSFX.clip = _AudioClip_BtnOK;
            _Ads_ButtonSFX.Play();
        }
    }
    public void PlayButtonSFX_ClassUp()
    {
        if (_Ads_ButtonSFX.gameObject.activeInHierarchy)
        {
            _Ads_ButtonSFX.clip = _AudioClip_BtnClassUp;
            _Ads_ButtonSFX.Play();
        }
    }
    public void PlayButtonSFX_Purchase()
    {
        if (_Ads_ButtonSFX.gameObject.activeInHierarchy)
        {
            _Ads_ButtonSFX.clip = _AudioClip_BtnPurchase;
            _Ads_ButtonSFX.Play();
        }
    }

    public void PlaySuccessSFX()
    {
        if (_Ads_Success.gameObject.activeInHierarchy)
        {
            _Ads_Success.clip = _AudioClip_Success;
            _Ads_Success.Play();
        }
    }

    public void PlayChaneSpoonSFX()
    {
        // Success and spoon change share one source and interrupt each other.
        if (_Ads_Success.gameObject.activeInHierarchy)
        {
            _Ads_Success.clip = _AudioClip_ChangeSpoon;
            _Ads_Success.Play();
        }
    }
    public void PlaySpinSFX()
    {
        if (_Ads_Spin.gameObject.activeInHierarchy)
        {
            // If spin is already playing, its playback position is set to 3 seconds instead of
            // restarting it from the beginning.
            if (_Ads_Spin.isPlaying)
                _Ads_Spin.time = 3;
            else
                _Ads_Spin.Play();
        }
    }

    public void PlayRabbitSFX()
    {
        if (_Ads_Rabbit.gameObject.activeInHierarchy)
        {
            _Ads_Rabbit.Play();
        }
    }
}

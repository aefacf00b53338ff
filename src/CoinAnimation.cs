/*
 * Plays coin or gem reward animations from pooled objects. Awake fills two pools, coins and
 * containers, where an object counts as free exactly when it is inactive in the hierarchy, and
 * each pool grows on demand. ShowCoinAnimation and ShowGemAnimation take a free container, split
 * the amount into denominations to pick sprites for a batch of free coins, fill in the container's
 * target, amounts and GameManager, then call startAnimation. Deactivating an object is what
 * returns it to its pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinAnimation : MonoBehaviour {

    public GameManager _GameManager;

    public RectTransform _Rtr_MoneyBag;
    public RectTransform _Rtr_GemBag;
    public Sprite[] _Arr_CoinSprite;
    public Sprite[] _Arr_GemSprite;
    public double _Double_WarthOfCoin;
    public GameObject _CoinPrefab;
    public GameObject _CoinContainerPrefab;

    public float _Float_Target_y;
    public float _Float_StartVelocity;
    public float _Float_Gravity;

    public float _Float_MaxDelta;
    public float _Float_MinDelta;

    public int _Int_StayFrame;
    public int _Int_MoneyBagFrame;
    public int _Int_DefaultCoinCount;
    public int _Int_DefaultContainerCount;
    public int _Int_BounceCount;
    public int _Int_MAXCoinCount;
    public float _Float_BounceFactor;

    float _Float_origin_y;


    List<Coin> _ObjecPool_Coin;
    List<GameObject> _ObjecPool_CoinContainer;

    void Awake() {
        _ObjecPool_Coin = new List<Coin>();
        AddNewCoinObject(_Int_DefaultCoinCount);

        _ObjecPool_CoinContainer = new List<GameObject>();

        AddNewCoinContainer(_Int_DefaultContainerCount);
    }
    /// <summary>
    /// New coins are appended and left inactive, so callers that just grew the pool take the last
    /// entries.
    /// </summary>
    void AddNewCoinObject(int count) {
        for (int i = 0; i < count; i++) {
            GameObject newCoin = (GameObject)Instantiate(_CoinPrefab);
            newCoin.transform.SetParent(transform);
            newCoin.transform.position = Vector3.zero;
            _ObjecPool_Coin.Add(newCoin.GetComponent<Coin>());
            newCoin.SetActive(false);
        }
    }
    void AddNewCoinContainer(int count) {
        for(int i = 0; i < count; i++) {
            GameObject newCoinContainer = (GameObject)Instantiate(_CoinContainerPrefab);
            CoinContainer newCoinContainerComp = newCoinContainer.GetComponent<CoinContainer>();
            newCoinContainer.transform.SetParent(transform);
            newCoinContainer.transform.position = Vector3.zero;
            // The container receives a back reference to this animator before it is pooled.
            newCoinContainerComp.initWithCoinAnimation(this);
            _ObjecPool_CoinContainer.Add(newCoinContainer);
            newCoinContainer.SetActive(false);
        }
    }
    /// <summary>
    /// Greedy split: sprite i is worth i*25 gems, except sprite 0 worth 1, largest first; with four
    /// sprites, 80 gems gives one of sprite 3 and five of sprite 0, six objects.
    /// </summary>
    Coin[] GetFreeGems(int gem) {
        int gemCount = 0;
        int startIndex = 0;
        int[] gemCounts = new int[_Arr_GemSprite.Length];

        for(int i = gemCounts.Length - 1; i >= 0; i--) {
            int gemValue;
            gemValue = i * 25;
            if(i == 0) {
                gemValue = 1;
            }
            if (gem >= gemValue) {
                gemCounts[i] = gem / gemValue;
                gem -= gemValue * gemCounts[i];
                gemCount += gemCounts[i];

                // startIndex ends as the largest denomination used; if only sprite 0 matches it
                // stays 0.
                if(startIndex == 0) {
                    startIndex = i;
                }
            }
        }
        // Capping keeps the largest denominations, because sprites are handed out from startIndex
        // downward.
        if(gemCount > _Int_MAXCoinCount) {
            gemCount = _Int_MAXCoinCount;
        }
        Coin[] objects = new Coin[gemCount];
        int objectCount = 0;
        for (int i = 0; i < _ObjecPool_Coin.Count; i++) {
            if (!_ObjecPool_Coin[i].gameObject.activeInHierarchy) {
                objects[objectCount] = _ObjecPool_Coin[i];
                objects[objectCount].gameObject.SetActive(true);

                // Skips exhausted denominations, moving to the next smaller one.
                while(gemCounts[startIndex] < 1)
                    startIndex--;

                objects[objectCount]._SpriteRenderer.sprite = _Arr_GemSprite[startIndex];
                gemCounts[startIndex]--;

                objectCount++;
                if(objectCount >= gemCount) {
                    break;
                }
            }
        }
        // If the pool ran short, it grows by the shortfall and the new coins are taken from the
        // end of the list.
        if (objectCount < gemCount) {
            int newCount = gemCount - objectCount;
            AddNewCoinObject(newCount);
            for (int i = 0; i < newCount; i++) {
                objects[objectCount] = _ObjecPool_Coin[_ObjecPool_Coin.Count - 1 - i];
                objects[objectCount].gameObject.SetActive(true);

                while (gemCounts[startIndex] < 1)
                    startIndex--;

                objects[objectCount]._SpriteRenderer.sprite = _Arr_GemSprite[startIndex];
                gemCounts[startIndex]--;
                objectCount++;
            }
        }
        return objects;
    }
    Coin[] GetFreeCoins(double money) {
        int coinCount = 0;
        int startIndex = 0;
        int[] coinCounts = new int[_Arr_CoinSprite.Length];

        for (int i = coinCounts.Length - 1; i >= 0; i--) {
            // Sprite i is worth 50^i money; e.g. 120 with three sprites gives two of sprite 1 and
            // twenty of sprite 0.
            double coinWarth = System.Math.Pow(50, i);
            if (money >= coinWarth) {
                coinCounts[i] = ((int)(money / coinWarth));
                money -= (coinWarth * coinCounts[i]);
                coinCount += coinCounts[i];

                if (startIndex == 0) {
                    startIndex = i;
                }
            }
        }
        // Only half as many objects are shown, so 22 becomes 11: two of sprite 1 then nine of
        // sprite 0.
        coinCount = coinCount / 2;


        // When the halved total is zero, one object of the largest used denomination is forced;
        // 0.5 money matches nothing and shows one sprite 0, while 50 shows one sprite 1.
        if (coinCount <= 0) {
            coinCount = 1;
            coinCounts[startIndex] = 1;
		} else if (coinCount > _Int_MAXCoinCount) {
            coinCount = _Int_MAXCoinCount;
		}
        Coin[] objects = new Coin[coinCount];
        int objectCount = 0;
        for (int i = 0; i < _ObjecPool_Coin.Count; i++) {
            if (!_ObjecPool_Coin[i].gameObject.activeInHierarchy) {
                objects[objectCount] = _ObjecPool_Coin[i];
                objects[objectCount].gameObject.SetActive(true);

                while (coinCounts[startIndex] < 1)
                    startIndex--;

                objects[objectCount]._SpriteRenderer.sprite = _Arr_CoinSprite[startIndex];
                coinCounts[startIndex]--;

                objectCount++;
                if (objectCount >= coinCount) {
                    break;
                }
            }
        }
        if (objectCount < coinCount) {
            int newCount = coinCount - objectCount;
            AddNewCoinObject(newCount);
            for (int i = 0; i < newCount; i++) {
                objects[objectCount] = _ObjecPool_Coin[_ObjecPool_Coin.Count - 1 - i];
                objects[objectCount].gameObject.SetActive(true);

                while (coinCounts[startIndex] < 1)
                    startIndex--;

                objects[objectCount]._SpriteRenderer.sprite = _Arr_CoinSprite[startIndex];
                coinCounts[startIndex]--;
                objectCount++;
            }
        }

        return objects;
    }
    /// <summary>
    /// Returns the first inactive container, growing the pool by one if none is free, and activates
    /// it so the next call skips it.
    /// </summary>
    GameObject GetFreeContainer() {
        GameObject freeContainer = null;
        for (int i = 0; i < _ObjecPool_CoinContainer.Count; i++) {
            if (!_ObjecPool_CoinContainer[i].activeInHierarchy) {
                freeContainer = _ObjecPool_CoinContainer[i];
                break;
            }
        }
        if(freeContainer == null) {
            AddNewCoinContainer(1);
            freeContainer = _ObjecPool_CoinContainer[_ObjecPool_CoinContainer.Count - 1];
        }
        freeContainer.SetActive(true);
        return freeContainer;
    }
    public void ShowCoinAnimation(Vector3 pos, double money) {
        // Non-positive amounts play nothing and take no container.
        if (money <= 0)
            return;

        CoinContainer newCoinContainer = GetFreeContainer().GetComponent<CoinContainer>();
        pos.y += 5;
        // Every container field is set before startAnimation, since a reused container still holds
        // its previous run's values.
        newCoinContainer._coins = GetFreeCoins(money);
        newCoinContainer._GamaManager = _GameManager;
        newCoinContainer._Money = money;
        newCoinContainer._Gem = 0;
        newCoinContainer._TargetPos = pos;
        newCoinContainer.startAnimation();
    }
    public void ShowGemAnimation(Vector3 pos, int gem) {
        if (gem <= 0)
            return;

        CoinContainer newCoinContainer = GetFreeContainer().GetComponent<CoinContainer>();
        pos.y += 5;
        newCoinContainer._coins = GetFreeGems(gem);
        newCoinContainer._GamaManager = _GameManager;
        // Money is zeroed here and Gem in the coin path, so a reused container carries only one
        // kind of reward.
        newCoinContainer._Money = 0;
        newCoinContainer._Gem = gem;
        newCoinContainer._TargetPos = pos;
        newCoinContainer.startAnimation();
    }
}

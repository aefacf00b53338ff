/*
 * Moves a pooled coin sprite by a fixed per-frame velocity for a set number of frames, exposing
 * how many frames have run.
 */
using UnityEngine;
using System.Collections;

public class Coin : MonoBehaviour {
    public SpriteRenderer _SpriteRenderer;
    public CoinContainer _CoinContainer;

    int _Int_FrameCount;

    float _Float_Target;
    float _Float_Delta;


    public void MoveTo(Vector2 vel, int frame) {
        StartCoroutine(Move(vel, frame));
    }
    IEnumerator Move(Vector2 vel, int frame) {
        _Int_FrameCount = 0;
        // Velocity is added once per rendered frame without Time.deltaTime, so distance depends on
        // frame count, not elapsed time.
        while (_Int_FrameCount < frame) {
            Vector3 newPos = transform.position;
            newPos.x += vel.x;
            newPos.y += vel.y;
            transform.position = newPos;
            _Int_FrameCount++;
            yield return null;
        }
    }
    public int GetFrameCount() {
        return _Int_FrameCount;
    }
}

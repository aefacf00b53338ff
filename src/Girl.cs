/*
 * Moves a background character back and forth. Awake picks a random starting direction and starts
 * a routine that alternates a moving phase of 3 to 5 seconds with an idle phase of 1 to 3 seconds
 * through the animator's IsMove flag. Move steps the body along x and turns it around at the
 * bounds, and GameManager calls Init to show it.
 */
using System.Collections;
using UnityEngine;

public class Girl : MonoBehaviour
{
    public SpriteRenderer           _SpriteRenderer;
    public Rigidbody2D              _Rigidbody;
    public Animator                 _Animator;
                    
    public float                    _Float_MoveSpeed;
    public float                    _Float_MAX_X;
    public float                    _Float_MIN_X;
    public Vector2                  _Direction;

    

    private void Awake()
    {
        // Random.Range with ints excludes the upper bound, so this is a coin flip. flipX is off
        // while facing left.
        if (Random.Range(0, 2) == 1)
        {
            _Direction = Vector2.left;
            _SpriteRenderer.flipX = false;
        }
        else
        {
            _Direction = Vector2.right;
            _SpriteRenderer.flipX = true;
        }
        Init();
    }
    public void Init()
    {
        gameObject.SetActive(true);
        // Stopping first keeps a repeated Init from running two routines at once.
        StopAllCoroutines();
        StartCoroutine(RUN());
    }

    IEnumerator RUN()
    {
        // A phase lasts count seconds: the count drops once per one-second wait and the phase
        // switches when it reaches 0, so a count of 3 moves for 3 seconds.
        int count = Random.Range(3, 6);
        bool isMove = true;
        _Animator.SetBool("IsMove", isMove);
        while (true)
        {
            if (count <= 0)
            {
                if (isMove)
                {
                    count = Random.Range(1, 4);
                    isMove = false;
                    _Animator.SetBool("IsMove", isMove);
                }
                else
                {
                    count = Random.Range(3, 6);
                    isMove = true;
                    _Animator.SetBool("IsMove", isMove);
                }
            }
            count--;
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Each call steps by _Float_MoveSpeed without scaling by time. At or beyond a bound, the
    /// direction flips before the step.
    /// </summary>
    public void Move()
    {
        float x = transform.position.x;
        if (x >= _Float_MAX_X)
        {
            _Direction = Vector2.left;
            _SpriteRenderer.flipX = false;
        }
        else if (x <= _Float_MIN_X)
        {
            _Direction = Vector2.right;
            _SpriteRenderer.flipX = true;
        }
        _Rigidbody.MovePosition(new Vector2(x + _Direction.x * _Float_MoveSpeed, transform.position.y));
    }
    public void ShowPrizeAnim()
    {
        _Animator.SetTrigger("GetPrize");
    }
}

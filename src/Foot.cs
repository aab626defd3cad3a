/*
 * Moves a 2D body sideways, tracks ground contact and jumps, and handles knockback. Move calls set
 * a stored velocity that Update writes into the Rigidbody each frame. A knockback pauses that
 * until the next collision, and landing on tagged ground resets the jump count, which is tracked
 * only after SetUseJump.
 */
using System;
using UnityEngine;

public class Foot : MonoBehaviour
{
    const int MAX_JUMP_COUNT = 2;
    public event Action OnGround;

    Rigidbody2D rb;

    float speed;
    float jumpSpeed;
    protected float velocity;
    int jumpCount;
    bool isGround;
    bool useJump = false;
    bool knockedBack;

    string groundTag;

    Collider2D cd;

    private const float DownJumpTime = 0.2f;

    void Awake()
    {
        rb = GetComponentInParent<Rigidbody2D>();
        cd = GetComponent<Collider2D>();
    }

    public void SetUseJump()
    {
        useJump = true;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Any collision ends a knockback, even when jump tracking is off or the other object is
        // not ground.
        knockedBack = false;

        if (!useJump)
            return;

        if (!collision.gameObject.CompareTag("Ground")
            && collision.gameObject.tag != "Far Ground")
            return;

        isGround = true;
        groundTag = collision.gameObject.tag;

        OnGround?.Invoke();
        jumpCount = 0;
    }



    public bool canDownJump
    {
        get { return isGround && groundTag == "Far Ground"; }
    }

    public void DownJump()
    {
        if (!canDownJump)
            return;

        // With the collider off for DownJumpTime, the body falls through the platform before
        // collisions come back.
        cd.enabled = false;

        Action action = () =>
        {
            cd.enabled = true;
        };
        StartCoroutine(action.After(DownJumpTime));
    }

    public void KnockBack(Vector3 force)
    {
        if (rb.bodyType == RigidbodyType2D.Static)
            return;

        // Horizontal speed is cleared so the push is not added to walking speed; knockedBack stays
        // false for kinematic bodies, so their walking velocity keeps being applied.
        rb.velocity = new Vector2(0, rb.velocity.y);
        rb.AddForce(force);
        knockedBack = !rb.isKinematic;
    }

    float atFootSound;

    public void SetSpeed(float speed)
    {
        this.speed = speed;

        // Reapplies the current direction so the new speed takes effect at once; velocity -2 with
        // SetSpeed(5) becomes -5, and a stopped body stays stopped.
        if (velocity < 0)
            MoveLeft();
        if (velocity > 0)
            MoveRight();
    }

    public void SetJumpSpeed(float jumpSpeed)
    {
        this.jumpSpeed = jumpSpeed;
    }

    public void FacingLeft()
    {
        var z = rb.transform.rotation.eulerAngles.z;
        rb.transform.rotation = Quaternion.Euler(0, 180, z);
    }

    public void FacingRight()
    {
        var z = rb.transform.rotation.eulerAngles.z;
        rb.transform.rotation = Quaternion.Euler(0, 0, z);
    }

    void Update()
    {
        if (rb.bodyType == RigidbodyType2D.Static)
            return;

        // Velocity is reapplied every frame, except after a knockback until the body next touches
        // something, so the push is not overwritten.
        if (!knockedBack)
            rb.velocity = new Vector2(velocity, rb.velocity.y);
    }

    public void MoveLeft()
    {
        velocity = -speed;
        FacingLeft();
    }

    public void MoveRight()
    {
        velocity = speed;
        FacingRight();
    }

    public void Stop()
    {
        velocity = 0f;
    }

    public bool CanJump()
    {
        return jumpCount < MAX_JUMP_COUNT;
    }

    public void Jump()
    {
        // At most two jumps are allowed between ground contacts.
        if (!CanJump())
            throw new Exception("Can't Jump " + rb.name);

        isGround = false;
        jumpCount++;

        // The body is nudged 0.1 along its local y, down when the rotation's y component is zero
        // and up otherwise, and 0.05 against its movement direction, before vertical speed is set.
        if (rb.transform.rotation.y == 0)
            rb.transform.Translate(new Vector3(0, -0.1f));
        else
            rb.transform.Translate(new Vector3(0, 0.1f));

        if (velocity > 0)
            rb.transform.position += new Vector3(-0.05f, 0);

        if (velocity < 0)
            rb.transform.position += new Vector3(0.05f, 0);


        EffectAnimator.Play("jump", transform.position);
        rb.velocity = new Vector2(rb.velocity.x, jumpSpeed);
    }

    public void HoldY()
    {
        rb.velocity = new Vector2(rb.velocity.x, 0);
    }

    public bool IsJumping()
    {
        // True only while no jump has been made since the last ground contact.
        return jumpCount == 0;
    }
}

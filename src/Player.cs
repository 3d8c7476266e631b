/*
 * Player character view. Each Turn stores the direction through Role, then sets the Animator
 * booleans so that exactly one of IsIdleUp, IsIdleDown, IsWalkLeft and IsWalkRight is true. The
 * sprite object is shifted by playerOffsetRight only while the player faces RIGHT, and
 * lastDirection records whether that shift is currently applied.
 */
using UnityEngine;

public class Player : Role
{
    [SerializeField]
    public ParticleSystem particel;
    public Animator anim;

    /// <summary>
    /// Starts at the enum's zero value; Turn uses it to tell whether the right-facing shift is in
    /// place.
    /// </summary>
    Direction lastDirection;

    public GameObject spriterenderer;
    float scale = 1f;
    public Vector3 playerOffsetRight = new Vector3(1f, 0, 0);

    private void Start()
    {
        Init();
    }

    void Init()
    {
        // Runs once at Start. If SetScale ran first, as LevelList does right after Instantiate,
        // scale 0.5 turns (1,0,0) into (0.5,0,0); a later SetScale leaves the offset as it is.
        playerOffsetRight *= scale;
    }

    /// <summary>
    /// 转向
    /// </summary>
    /// <param name="direction">Direction.</param>
    public new void Turn(Direction direction)
    {
        // The new modifier hides Role.Turn, so a call made through a Role reference runs only the
        // base logic and skips the animation and offset below.
        base.Turn(direction);
        switch (direction)
        {
            case Direction.UP:
                if (lastDirection == Direction.RIGHT)
                {
                    // The sprite is shifted right only while facing RIGHT, so leaving RIGHT
                    // undoes the shift and keeps it from building up.
                    spriterenderer.transform.position -= playerOffsetRight;
                }
                anim.SetBool("IsIdleDown", false);
                anim.SetBool("IsIdleRightFace", false);
                anim.SetBool("IsIdleLeftFace", false);

                anim.SetBool("IsIdleUp", true);

                anim.SetBool("IsWalkLeft", false);
                anim.SetBool("IsWalkRight", false);
                lastDirection = Direction.UP;
                break;
            case Direction.DOWN:
                if (lastDirection == Direction.RIGHT)
                {
                    spriterenderer.transform.position -= playerOffsetRight;
                }
                anim.SetBool("IsIdleDown", true);
                anim.SetBool("IsIdleRightFace", false);
                anim.SetBool("IsIdleLeftFace", false);

                anim.SetBool("IsIdleUp", false);

                anim.SetBool("IsWalkLeft", false);
                anim.SetBool("IsWalkRight", false);
                lastDirection = Direction.DOWN;
                break;
            case Direction.LEFT:

                if (lastDirection == Direction.RIGHT)
                {
                    spriterenderer.transform.position -= playerOffsetRight;
                }
                anim.SetBool("IsIdleDown", false);
                anim.SetBool("IsIdleLeftFace", false);
                anim.SetBool("IsIdleRightFace", false);

                anim.SetBool("IsIdleUp", false);

                anim.SetBool("IsWalkLeft", true);
                anim.SetBool("IsWalkRight", false);
                lastDirection = Direction.LEFT;
                break;
            case Direction.RIGHT:

                // The shift is added only on entering RIGHT, so repeated RIGHT turns don't stack
                // it; RIGHT, RIGHT, UP moves the sprite +offset and then -offset in world x.
                if (lastDirection != Direction.RIGHT)
                {
                    spriterenderer.transform.position += playerOffsetRight;
                }
                anim.SetBool("IsIdleDown", false);
                anim.SetBool("IsIdleLeftFace", false);
                anim.SetBool("IsIdleRightFace", false);

                anim.SetBool("IsIdleUp", false);

                anim.SetBool("IsWalkLeft", false);
                anim.SetBool("IsWalkRight", true);

                lastDirection = Direction.RIGHT;
                break;
        }
    }

    public void SetScale(float scale)
    {
        this.scale = scale;
        // This multiplies the current local scale, so calls compound: two calls with 0.5 leave the
        // particles at a quarter of their size.
        Vector3 max = particel.transform.localScale * scale;
        particel.transform.localScale = max;
    }

    public void HideArrow()
    {
    }
}

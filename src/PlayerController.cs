/*
 * Drives a CharacterController from the on-screen joystick each frame. While grounded, the stick
 * sets a horizontal velocity scaled by speed and turns the body to face it. Gravity then builds up
 * in the vertical part every frame, and the Run animator flag follows whether the stick is
 * off-centre.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public Joystick joystick;
    public float scrollSpeed = 0.5f;

    public CharacterController controller;
    public Animator anim;

    public float speed;
    public float gravity;

    private Vector3 moveDirection;

    // Update is called once per frame
    void Update()
    {
        Vector2 direction = joystick.direction;



        if (controller.isGrounded)
        {
            // Rebuilt only on the ground, which also resets y to 0. In the air the last horizontal
            // velocity carries over and the falling speed keeps growing.
            moveDirection = new Vector3(direction.x, 0, direction.y);

            // A centred stick gives a zero vector, so the current facing is kept instead of
            // calling LookRotation on it.
            Quaternion rot = moveDirection != Vector3.zero ? Quaternion.LookRotation(moveDirection) : transform.rotation;

            transform.rotation = rot;

            moveDirection *= speed;
        }



        moveDirection.y -= gravity * Time.deltaTime;
        controller.Move(moveDirection * Time.deltaTime);

        if (direction != Vector2.zero) //Started running
        {
            anim.SetBool("Run", true);
        }
        else
        {
            anim.SetBool("Run", false);
        }


    }

    /// <summary>
    /// One extra move of 2.5 units along world x, still subject to the controller's collisions.
    /// </summary>
    public void SidePos()
    {
        controller.Move(Vector3.right * 2.5f);
    }
}

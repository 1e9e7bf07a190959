// This file stands in for Unity Standard Assets' 2D platformer character: moves, faces, crouches and jumps a Rigidbody2D.
using UnityEngine;

namespace UnityStandardAssets._2D
{
    public class PlatformerCharacter2D : MonoBehaviour
    {
        public float maxSpeed = 10f;
        public float jumpForce = 400f;
        [Range(0, 1)] public float crouchSpeed = .36f;
        public bool grounded;
        public bool crouching;
        private Rigidbody2D body;

        private void Awake()
        {
            body = GetComponent<Rigidbody2D>();
        }

        /// <summary>
        /// Unlike Standard Assets, it steers even airborne, with no air-control setting, animator
        /// or ceiling check.
        /// </summary>
        public void Move(float move, bool crouch, bool jump)
        {
            Collider2D own = GetComponent<Collider2D>();
            grounded = own != null && Physics2D.Standing(body, own.bounds);
            crouching = crouch;
            move = crouch ? move * crouchSpeed : move;
            body.velocity = new Vector2(move * maxSpeed, body.velocity.y);
            Vector3 scale = transform.localScale;
            if (move * scale.x < 0)
            {
                transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
            }
            if (grounded && jump)
            {
                grounded = false;
                body.AddForce(new Vector2(0f, jumpForce));
            }
        }
    }
}

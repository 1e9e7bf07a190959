/*
 * Passes input to the PlatformerCharacter2D on the same object each physics step: the horizontal
 * axis, Left Control as crouch, and a latched jump.
 */
using UnityEngine;
 
namespace UnityStandardAssets._2D
{
    [RequireComponent(typeof (PlatformerCharacter2D))]
    public class Platformer2DUserControl : MonoBehaviour
    {
        private PlatformerCharacter2D m_Character;
        private bool m_Jump;
        private void Awake()
        {
            m_Character = GetComponent<PlatformerCharacter2D>();
        }

        private void Update()
        {
            // GetButtonDown is true only in the frame of the press, so the press is latched until
            // FixedUpdate uses and clears it.
            if (!m_Jump)
            {
                m_Jump = CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Jump");
            }
        }

        private void FixedUpdate()
        {
            bool crouch = Input.GetKey(KeyCode.LeftControl);
            float h = CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");
            m_Character.Move(h, crouch, m_Jump);
            m_Jump = false;
        }
    }
}

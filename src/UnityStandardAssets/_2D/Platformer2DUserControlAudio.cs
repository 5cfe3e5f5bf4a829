/*
 * Steers a 2D character by voice. Loudness above 0.3 becomes horizontal input and loudness of 0.65
 * or more queues a jump, while crouch stays on the left Control key.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets._2D
{
    [RequireComponent(typeof (PlatformerCharacter2D))]
    public class Platformer2DUserControlAudio : MonoBehaviour
    {
        private PlatformerCharacter2D m_Character;
        private bool m_Jump;

		public GameObject audioInputObject;

		private MicrophoneInput micIn;

		private float threshold = 0.3f;
		private float thresholdJump = 0.65f;

        private void Awake()
        {
            m_Character = GetComponent<PlatformerCharacter2D>();
        }

		private void Start(){
			micIn = (MicrophoneInput)audioInputObject.GetComponent ("MicrophoneInput");
		}

        private void Update()
        {
            // The jump stays latched until the next FixedUpdate passes it to Move and clears it,
            // so a loud frame between physics steps still counts.
            if (!m_Jump && micIn.loudness >= thresholdJump)
            {
				Debug.Log ("Jump");
                m_Jump = true;
            }
        }


        private void FixedUpdate()
        {
			float h = 0;
            // Read the inputs.
            bool crouch = Input.GetKey(KeyCode.LeftControl);


			if (micIn.loudness > threshold){
				// Loudness is used directly as the horizontal input, so 0.4 gives h = 0.4, and
				// anything at or below 0.3 gives 0.
				h = micIn.loudness;
			}


            // Pass all parameters to the character control script.
            m_Character.Move(h, crouch, m_Jump);
			
			m_Jump = false;
        }
    }
}

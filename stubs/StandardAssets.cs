// Stands in for Unity's Standard Assets input manager and 2D character, with no physics engine.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput {
	public static class CrossPlatformInputManager {
		public static bool GetButtonDown(string name) => name == "Jump" && Input.GetKeyDown(KeyCode.Space);
	}
}

namespace UnityStandardAssets._2D {
	public class PlatformerCharacter2D : MonoBehaviour {
		public float maxSpeed = 10, crouchSpeed = 0.5f, jumpSpeed = 15, gravity = 30;
		bool airborne;
		float ground, rise;

		/// <summary>Runs the transform by move; a jump from the ground rises and falls back to the height it left.</summary>
		public void Move(float move, bool crouch, bool jump) {
			var p = transform.position;
			p.x += move * maxSpeed * (crouch ? crouchSpeed : 1) * Time.deltaTime;
			if (jump && !airborne) {
				airborne = true;
				ground = p.y;
				rise = jumpSpeed;
			}
			if (airborne) {
				rise -= gravity * Time.deltaTime;
				p.y += rise * Time.deltaTime;
				if (p.y <= ground) {
					p.y = ground;
					airborne = false;
				}
			}
			transform.position = p;
		}
	}
}

// Stands in for Unity's SceneManagement: the build settings' scenes, loaded at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		public static List<(string name, Action build)> scenes = new();
		internal static int active, pending = -1;

		public static Scene GetActiveScene() => new Scene { name = scenes[active].name };
		public static void LoadScene(int index) => pending = index;
		public static void LoadScene(string name) => pending = scenes.FindIndex(s => s.name == name);
	}
}

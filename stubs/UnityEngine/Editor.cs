// A stand-in for Unity's engine and editor: the console, the editor's gizmo renderer (a line for each draw)
// and the assets below Resources folders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine("[Log] " + message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("[Warning] " + message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("[Error] " + message);
		}
	}

	// draws nothing: says what it would draw
	public static class Gizmos
	{
		public static Color color = new Color(1, 1, 1, 1);

		public static void DrawSphere(Vector3 center, float radius)
		{
			Console.WriteLine("[Gizmos] sphere at " + center + " radius " + radius + " " + color);
		}

		public static void DrawWireMesh(Mesh mesh, Vector3 position, Quaternion rotation)
		{
			Console.WriteLine("[Gizmos] wire mesh of " + mesh.vertexCount + " vertices at " + position + " rotation " + rotation + " " + color);
		}

		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation)
		{
			Console.WriteLine("[Gizmos] mesh of " + mesh.vertexCount + " vertices at " + position + " rotation " + rotation + " " + color);
		}
	}

	public static class Resources
	{
		// the assets that the editor stored below a Resources folder, by their path from there without extension
		internal static readonly Dictionary<string, Object> stored = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object
		{
			if (stored.TryGetValue(path, out Object asset))
				return asset as T;
			// the project's files below src/Resources/ are copied beside the build
			bool shipped = File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".mat"));
			return typeof(T) == typeof(Material) && shipped ? new Material { name = Path.GetFileName(path) } as T : null;
		}
	}
}

namespace UnityEditor
{
	public static class AssetDatabase
	{
		// stores the asset at its path below Assets/, named after its file
		public static void CreateAsset(UnityEngine.Object asset, string path)
		{
			asset.name = Path.GetFileNameWithoutExtension(path);
			int resources = path.LastIndexOf("/Resources/");
			if (resources >= 0)
				UnityEngine.Resources.stored[Path.ChangeExtension(path.Substring(resources + 11), null)] = asset;
		}
	}
}

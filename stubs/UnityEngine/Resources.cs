// Stand-in for UnityEngine's Resources: prefabs registered by the host, and text assets read from the Resources folder beside the assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path)
		{
			Object o;
			if (EngineHost.s_Prefabs.TryGetValue(path, out o)) return o;
			string dir = Path.Combine(Root, Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault() : null;
			// Any matching file comes back as a TextAsset, whatever its extension; Unity returns
			// the asset's own type.
			return file == null ? null : new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
		}

		public static Object[] LoadAll(string path)
		{
			var found = EngineHost.s_Prefabs.Where(p => p.Key.StartsWith(path + "/")).Select(p => p.Value).ToList();
			string dir = Path.Combine(Root, path);
			if (Directory.Exists(dir))
				foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
					found.Add(new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file)));
			return found.ToArray();
		}
	}
}

// Stand-in for the Unity engine (not the engine itself): Resources.Load and Instantiate. A prefab is
// an XML file: <GameObject name="..."> holding child <GameObject> elements and component elements
// named by their class, whose attributes set public fields: a GameObject field by the name of an
// object in the same prefab, a Vector3[] as "x y z, x y z, ...".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

		/// <summary>
		/// From Resources/ beside the program: path.prefab gives a template GameObject that is not
		/// in the scene, any other path.* file a TextAsset, and none null.
		/// </summary>
		public static Object Load(string path)
		{
			if (_loaded.TryGetValue(path, out Object loaded))
				return loaded;
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null)
				loaded = null;
			else if (file.EndsWith(".prefab"))
				loaded = Prefab.Read(XElement.Load(file));
			else
				loaded = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			return _loaded[path] = loaded;
		}
	}

	internal static class Prefab
	{
		internal static GameObject Read(XElement root)
		{
			Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
			List<Action> links = new List<Action>();
			GameObject template = Read(root, named, links);
			foreach (Action link in links)
				link();
			return template;
		}

		private static GameObject Read(XElement element, Dictionary<string, GameObject> named, List<Action> links)
		{
			GameObject go = new GameObject((string)element.Attribute("name"), false);
			named[go.name] = go;
			foreach (XElement child in element.Elements())
			{
				if (child.Name.LocalName == "GameObject")
				{
					Read(child, named, links).transform.parent = go.transform;
					continue;
				}
				Type type = ComponentType(child.Name.LocalName);
				Component component = go.Add(type);
				foreach (XAttribute attribute in child.Attributes())
				{
					FieldInfo field = type.GetField(attribute.Name.LocalName);
					string value = attribute.Value;
					if (field.FieldType == typeof(Vector3[]))
						field.SetValue(component, value.Split(',').Select(Vector).ToArray());
					else
						links.Add(() => field.SetValue(component, named[value]));
				}
			}
			return go;
		}

		private static Vector3 Vector(string text)
		{
			float[] xyz = text.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
			return new Vector3(xyz[0], xyz[1], xyz[2]);
		}

		private static Type ComponentType(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies()
				.Where(a => a == typeof(Component).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
				.SelectMany(a => a.GetTypes())
				.First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
		}

		/// <summary>
		/// Copies the object and its children into the scene, each component field by field, with
		/// GameObject fields that referred inside the original pointed at the copy; then runs Awake.
		/// </summary>
		internal static GameObject Copy(GameObject original)
		{
			Dictionary<GameObject, GameObject> copies = new Dictionary<GameObject, GameObject>();
			List<GameObject> order = new List<GameObject>();
			GameObject copy = Clone(original, copies, order);
			copy.name = original.name + "(Clone)";

			foreach (GameObject source in order)
			{
				List<Component> from = source.components, to = copies[source].components;
				for (int i = 1; i < from.Count; i++)
				{
					for (Type t = from[i].GetType(); t != typeof(Component); t = t.BaseType)
					{
						foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							object value = field.GetValue(from[i]);
							if (value is GameObject go && copies.ContainsKey(go))
								value = copies[go];
							field.SetValue(to[i], value);
						}
					}
				}
			}

			foreach (GameObject source in order)
				Scene.Add(copies[source]);
			Scene.Wake(copy);
			return copy;
		}

		private static GameObject Clone(GameObject source, Dictionary<GameObject, GameObject> copies, List<GameObject> order)
		{
			GameObject copy = new GameObject(source.name, false) { tag = source.tag, activeSelf = source.activeSelf };
			copies[source] = copy;
			order.Add(source);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			for (int i = 1; i < source.components.Count; i++)
				copy.Add(source.components[i].GetType());
			foreach (Transform child in source.transform.children)
				Clone(child.gameObject, copies, order).transform.parent = copy.transform;
			return copy;
		}
	}
}

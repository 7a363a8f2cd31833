// Stand-in for the game engine's prefabs (UnityEngine): a view is a JSON file under Resources/UI.
// Building one makes its nodes and components, sets the listed values, binds each script's unset
// public fields to the nearest node of the same name, then wakes the behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;

namespace UnityEngine
{
    internal static class Views
    {
        internal static bool building;

        static Dictionary<string, Type> types = typeof(Views).Assembly.GetTypes()
            .Where(t => typeof(Component).IsAssignableFrom(t)).GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());

        internal static GameObject Build(JObject node, Transform parent)
        {
            building = true;
            GameObject root;
            try { root = Make(node, parent); }
            finally { building = false; }
            foreach (Component c in Tree(root).SelectMany(go => go.components)) Bind(c, root);
            Frame.AwakeTree(root);
            return root;
        }

        static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.SelectMany(t => Tree(t.gameObject)));

        static GameObject Make(JObject node, Transform parent)
        {
            var go = new GameObject((string)node["name"]) { node = node, active = (bool?)node["active"] ?? true };
            go.transform.SetParent(parent);
            foreach (JObject child in node["children"] ?? new JArray()) Make(child, go.transform);
            foreach (var pair in (JObject)node["components"] ?? new JObject())
            {
                Component c = pair.Key == "RectTransform" ? go.transform : go.AddComponent(types[pair.Key]);
                foreach (var value in (JObject)pair.Value) Set(c, value.Key, value.Value);
            }
            return go;
        }

        static void Set(Component c, string key, JToken value)
        {
            if (c is Button button && key == "onClick")
            {
                // A persistent listener: a method of a script on the same node.
                button.onClick.AddListener(() =>
                {
                    // At each click the target is looked up as the first component on the button's
                    // own node that has a method of that name. In Unity, a persistent listener
                    // stores its target object and method.
                    Component target = c.gameObject.components.First(s => s.GetType().GetMethod((string)value) != null);
                    target.GetType().GetMethod((string)value).Invoke(target, null);
                });
                return;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            FieldInfo field = c.GetType().GetField(key, flags);
            PropertyInfo property = c.GetType().GetProperty(key, flags);
            Type type = field?.FieldType ?? property.PropertyType;
            object v = Convert(value, type);
            if (field != null) field.SetValue(c, v);
            else property.SetValue(c, v);
        }

        static object Convert(JToken value, Type type)
        {
            if (!(value is JArray array)) return value.ToObject(type);
            float[] f = array.ToObject<float[]>();
            if (type == typeof(Vector2)) return new Vector2(f[0], f[1]);
            if (type == typeof(Color)) return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1);
            return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0);
        }

        static void Bind(Component c, GameObject root)
        {
            if (c.GetType().Namespace?.StartsWith("UnityEngine") == true) return;
            foreach (FieldInfo field in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type type = field.FieldType;
                if (field.GetValue(c) != null) continue;
                if (type == typeof(Sprite))
                {
                    field.SetValue(c, new Sprite { name = field.Name });
                    // An unset public Sprite field gets a new sprite named after the field in this
                    // stub, whereas Unity leaves a reference that the prefab does not assign as
                    // null.
                    continue;
                }
                bool isList = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
                Type element = isList ? type.GetGenericArguments()[0] : type;
                if (!typeof(Object).IsAssignableFrom(element)) continue;
                // Any other unset public field of an object type is filled with the nearest node
                // of the field's name, or, for a List, with that node's children. Unity fills only
                // the references saved in the prefab and leaves the rest null.
                GameObject go = Near(c.gameObject, field.Name, root);
                if (go == null) continue;
                if (!isList) field.SetValue(c, Part(go, element));
                else
                {
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (Transform child in go.transform.children) list.Add(Part(child.gameObject, element));
                    field.SetValue(c, list);
                }
            }
        }

        static object Part(GameObject go, Type type) => type == typeof(GameObject) ? go : go.GetComponent(type);

        /// <summary>The node of that name in this node's subtree, else in its parent's, up to the view's root.</summary>
        static GameObject Near(GameObject from, string name, GameObject root)
        {
            for (Transform t = from.transform; t != null; t = t == root.transform ? null : t.parent)
            {
                GameObject found = Tree(t.gameObject).FirstOrDefault(go => go.name == name);
                if (found != null) return found;
            }
            return null;
        }
    }
}

/*
 * Builds scene objects in code through reflection. Obj makes objects, Add attaches a component,
 * then Set writes the named fields and Fill gives each still-empty serialized field a placeholder
 * chosen by Placeholder from the field's type. Find walks the type and its base types, so private
 * fields declared on a base class can be set too. Component placeholders are created on new child
 * objects of the owner and filled in turn.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace Player
{
    /// <summary>
    /// What a scene file holds, done in code: objects, components and their serialized fields. A
    /// root is built inactive and switched on once wired, so Awake sees its fields as Unity's
    /// loader leaves them.
    /// </summary>
    public static class SceneKit
    {
        /// <summary>
        /// DeclaredOnly makes each class in the chain answer only for its own fields; Find and Fill
        /// reach base fields by walking BaseType.
        /// </summary>
        private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent, false);
            if (parent is RectTransform)
                go.AddComponent<RectTransform>();
            go.SetActive(active);
            return go;
        }

        public static GameObject Obj(string name, GameObject parent, bool active = true)
        {
            return Obj(name, parent == null ? null : parent.transform, active);
        }

        /// <summary>
        /// Adds T, sets the given field/value pairs, then fills what is still empty.
        /// </summary>
        public static T Add<T>(GameObject go, params object[] fieldValues) where T : Component
        {
            var component = go.AddComponent<T>();
            // Set runs first; Fill only touches fields that are still null, so values set here
            // survive.
            Set(component, fieldValues);
            Fill(component);
            return component;
        }

        public static T Asset<T>(params object[] fieldValues) where T : ScriptableObject
        {
            var asset = ScriptableObject.CreateInstance<T>();
            Set(asset, fieldValues);
            return asset;
        }

        public static void Set(object target, params object[] fieldValues)
        {
            // Entries are name/value pairs, and an unpaired last name is ignored; with three
            // entries, only the first pair is set.
            for (int i = 0; i + 1 < fieldValues.Length; i += 2)
            {
                var field = Find(target.GetType(), (string)fieldValues[i]);
                if (field == null)
                    throw new ArgumentException(target.GetType().Name + " has no field " + fieldValues[i]);
                field.SetValue(target, fieldValues[i + 1]);
            }
        }

        public static object Get(object target, string name)
        {
            return Find(target.GetType(), name).GetValue(target);
        }

        private static FieldInfo Find(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                var field = type.GetField(name, Fields);
                if (field != null)
                    return field;
            }
            return null;
        }

        /// <summary>
        /// Gives each empty serialized field what a scene's placeholder would hold: a child object
        /// named after the field for objects and UI parts (an object on a canvas fades, so it has a
        /// CanvasGroup), a blank asset for art and sound, an empty
        /// event, list or array. The game's own components are wired by hand, never filled.
        /// </summary>
        public static void Fill(object target)
        {
            // The walk stops at the engine base classes, so only fields declared by the
            // component's own classes are filled.
            for (var type = target.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component) && type != typeof(ScriptableObject) && type != typeof(object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(Fields))
                {
                    // This follows Unity's serialization rules: static and NonSerialized fields
                    // are skipped, and a non-public field needs SerializeField.
                    if (field.IsStatic || field.IsNotSerialized || !(field.IsPublic || field.IsDefined(typeof(SerializeField))))
                        continue;
                    // The second test also catches a destroyed Unity object, which compares equal
                    // to null.
                    if (field.GetValue(target) == null || (field.GetValue(target) is Object o && o == null))
                    {
                        object value = Placeholder(target, field);
                        // A null placeholder leaves the field untouched.
                        if (value != null)
                            field.SetValue(target, value);
                    }
                }
            }
        }

        /// <summary>
        /// UI parts get a RectTransform, as on a canvas.
        /// </summary>
        private static Transform Child(string name, Transform parent, Type type)
        {
            var child = Obj(name, parent);
            if (type == typeof(RectTransform) || type.Namespace == "UnityEngine.UI" || type == typeof(CanvasGroup))
                return child.AddComponent<RectTransform>();
            return child.transform;
        }

        private static object Placeholder(object owner, FieldInfo field)
        {
            Type type = field.FieldType;
            // Leading underscores are dropped, so _title makes a child named "title".
            string name = field.Name.TrimStart('_');
            var parent = (owner as Component)?.transform;
            if (type == typeof(string))
                return "";
            if (type.IsArray)
                return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
                return Activator.CreateInstance(type);
            if (typeof(UnityEventBase).IsAssignableFrom(type))
                return Activator.CreateInstance(type);
            // Owners that are not components, such as assets, get only strings, arrays, lists and
            // events.
            if (parent == null)
                return null;
            if (type == typeof(GameObject))
            {
                var go = Child(name, parent, type).gameObject;
                if (parent is RectTransform)
                    go.AddComponent<CanvasGroup>();
                return go;
            }
            if (type == typeof(Transform) || type == typeof(RectTransform))
                return Child(name, parent, type);
            if (typeof(Component).IsAssignableFrom(type))
            {
                // Only concrete UnityEngine components are made; other component types stay null
                // for wiring by hand.
                bool engineType = type.Namespace != null && type.Namespace.StartsWith("UnityEngine");
                if (!engineType || type.IsAbstract)
                    return null;
                var child = Child(name, parent, type).gameObject;
                // The Button gets an Image on its object before the Button itself is added.
                if (type == typeof(UnityEngine.UI.Button))
                    child.AddComponent<UnityEngine.UI.Image>();
                var component = child.AddComponent(type);
                Fill(component);
                return component;
            }
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && !typeof(ScriptableObject).IsAssignableFrom(type))
            {
                // True allows a non-public constructor.
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            // Plain serializable classes get an instance when they have a parameterless
            // constructor.
            if (type.IsClass && type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null)
                return Activator.CreateInstance(type);
            return null;
        }
    }
}

// Stand-in for the engine's game object: a named, tagged holder of components in the current scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        private bool activeSelfValue = true;
        private List<Component> components = new List<Component>();
        internal bool keep;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            EngineHost.AddObject(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool active
        {
            get { return activeSelfValue; }
            set { SetActive(value); }
        }

        internal bool activeInHierarchy
        {
            get { return activeSelfValue && ((object)transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelfValue = value;
        }

        internal GameObject Root()
        {
            Transform t = transform;
            while ((object)t.parent != null)
                t = t.parent;
            return t.gameObject;
        }

        private Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(required.m_Type0) == null)
                    AddComponent(required.m_Type0);

            Component component = Attach((Component)Activator.CreateInstance(type, true));
            if (component is MonoBehaviour script)
                EngineHost.Awake(script);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        }

        internal List<MonoBehaviour> Scripts()
        {
            return components.OfType<MonoBehaviour>().Where(c => !c.destroyed).ToList();
        }

        internal void Remove(Component component)
        {
            components.Remove(component);
        }

        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour script in Scripts())
                EngineHost.SendTo(script, methodName, null, false);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour script in Scripts())
                EngineHost.SendTo(script, methodName, value, true);
        }

        public static GameObject Find(string name)
        {
            // Compares the whole name, so a slash in it is not read as a path down the hierarchy
            // as Unity's Find reads it.
            return EngineHost.objects.FirstOrDefault(go => !go.destroyed && go.activeInHierarchy && go.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag no object has gives an empty array here; Unity throws for a tag that is not
            // defined in its tag list.
            return EngineHost.objects.Where(go => !go.destroyed && go.activeInHierarchy && go.tag == tag).ToArray();
        }

        // Destroying an object destroys its children and scripts too; each script hears OnDestroy.
        internal override void DestroyNow()
        {
            // Runs at once from Destroy, whereas Unity destroys after the current update loop, so
            // Find, GetComponent and the null test see the object gone immediately.
            base.DestroyNow();
            if ((object)transform.parent != null)
                transform.parent.children.Remove(transform);
            foreach (Transform child in transform.children.ToList())
                Destroy(child.gameObject);
            foreach (MonoBehaviour script in Scripts())
                EngineHost.SendTo(script, "OnDestroy", null, false);
            foreach (Component component in components)
                component.destroyed = true;
            EngineHost.objects.Remove(this);
        }
    }
}

// Stand-in for the engine's component classes: Component, Behaviour, Transform, Camera and Collider.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return (object)gameObject != null ? gameObject.name : base.name; }
            set
            {
                if ((object)gameObject != null)
                    gameObject.name = value;
                else
                    base.name = value;
            }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public Component GetComponent(string type)
        {
            return gameObject.GetComponent(type);
        }

        internal override void DestroyNow()
        {
            if (this is MonoBehaviour script)
                EngineHost.SendTo(script, "OnDestroy", null, false);
            base.DestroyNow();
            if ((object)gameObject != null)
                gameObject.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here; the engine's property also sends OnEnable or OnDisable when it is
        /// set.
        /// </summary>
        public bool enabled = true;
    }

    public class Transform : Component
    {
        /// <summary>
        /// Stays as it is when the parent moves, unlike the engine's world position.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        private Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if ((object)parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if ((object)value != null)
                    value.children.Add(this);
            }
        }

        public void DetachChildren()
        {
            foreach (Transform child in children.ToList())
                child.parent = null;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        // The engine's main camera is the enabled one tagged "MainCamera"; untagged, the first one.
        public static Camera main
        {
            get
            {
                List<Camera> cameras = EngineHost.objects
                    .Where(go => !go.destroyed && go.activeInHierarchy)
                    .Select(go => go.GetComponent<Camera>())
                    .Where(c => c != null && c.enabled)
                    .ToList();
                // With no enabled tagged camera this gives the first enabled camera; the engine
                // gives null.
                return cameras.FirstOrDefault(c => c.gameObject.tag == "MainCamera") ?? cameras.FirstOrDefault();
            }
        }
    }

    public class Collider : Component
    {
    }
}

// Stand-in for the engine's base object: a name, destruction, and the engine's null test of a destroyed object.
namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static void Destroy(Object obj)
        {
            if ((object)obj != null && !obj.destroyed)
                obj.DestroyNow();
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj);
        }

        // Kept objects survive scene loads; as in the engine it is the whole root object that stays.
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject;
            if (obj is Component component)
                go = component.gameObject;
            if ((object)go != null)
                go.Root().keep = true;
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }

        private static bool IsNull(Object obj)
        {
            return (object)obj == null || obj.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return !IsNull(obj);
        }
    }
}

/*
 * Keeps every instance it creates in allObjects, and the ones waiting for reuse in
 * releasedObjects. GetObject takes from the released list or instantiates a new instance.
 * ReleaseObject deactivates an object and puts it back. ReleaseAllObjectsPermanently destroys the
 * objects and empties both lists, so later gets instantiate again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JFramework
{
    // Reuses instances of a prefab: released objects are deactivated (and kept under the pool
    // root, when one is given) until GetObject hands them out again.
    public class ObjectPool<T> where T : Component
    {
        private GameObject prefab;
        private Transform parent;
        private Transform poolRoot;
        private List<T> allObjects = new List<T>();
        private List<T> releasedObjects = new List<T>();

        public ObjectPool(GameObject prefab, Transform parent)
        {
            this.prefab = prefab;
            this.parent = parent;
        }

        public ObjectPool(GameObject prefab, Transform parent, Transform poolRoot) : this(prefab, parent)
        {
            this.poolRoot = poolRoot;
        }

        public T GetObject()
        {
            T obj = null;
            // Takes from the end of the list and skips entries that Unity reports as null because
            // their GameObject was destroyed while released.
            while (obj == null && releasedObjects.Count > 0)
            {
                obj = releasedObjects[releasedObjects.Count - 1];
                releasedObjects.RemoveAt(releasedObjects.Count - 1);
            }

            if (obj == null)
            {
                // The prefab's root must carry a T component; only new instances are recorded in
                // allObjects.
                obj = Object.Instantiate(prefab, parent).GetComponent<T>();
                allObjects.Add(obj);
            }
            else if (obj.transform.parent != parent)
            {
                // A released object may sit under poolRoot, so it is moved back. Passing false
                // keeps its local position, rotation and scale.
                obj.transform.SetParent(parent, false);
            }

            obj.gameObject.SetActive(true);
            return obj;
        }

        public List<T> GetAllObjects()
        {
            // Returns a copy that also includes released objects, so callers can't change the
            // pool's own list.
            return new List<T>(allObjects);
        }

        public void ReleaseObject(T obj)
        {
            // The Contains check turns a second release into a no-op, so one object can't be
            // handed out twice.
            if (obj == null || releasedObjects.Contains(obj))
                return;

            obj.gameObject.SetActive(false);
            if (poolRoot != null)
            {
                obj.transform.SetParent(poolRoot, false);
            }
            releasedObjects.Add(obj);
        }

        public void ReleaseAllObjects()
        {
            foreach (T obj in allObjects)
            {
                ReleaseObject(obj);
            }
        }

        public void ReleaseAllObjectsPermanently()
        {
            foreach (T obj in allObjects)
            {
                if (obj != null)
                {
                    Object.Destroy(obj.gameObject);
                }
            }
            allObjects.Clear();
            releasedObjects.Clear();
        }
    }
}

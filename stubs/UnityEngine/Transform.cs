// Part of the stand-in for the Unity engine: Transform and RectTransform (a plain tree; positions add up, no scale or rotation math).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return (object)parentTransform == null ? this : parentTransform.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        internal Transform FindChild(string childName)
        {
            foreach (Transform child in children)
            {
                if (child.gameObject.name == childName)
                {
                    return child;
                }
            }
            return null;
        }

        // A name or a path "a/b" below this transform; inactive children are found too.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.FindChild(part);
                if ((object)t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentTransform))
            {
                return;
            }
            Vector3 world = position;
            Quaternion worldRotation = rotation;
            bool before = gameObject.activeInHierarchy;
            SceneData oldScene = root.gameObject.scene;
            if ((object)parentTransform != null)
            {
                parentTransform.children.Remove(this);
                parentTransform = null;
            }
            if ((object)p != null)
            {
                Attach(p);
            }
            else
            {
                gameObject.scene = oldScene;
            }
            if (worldPositionStays)
            {
                position = world;
                rotation = worldRotation;
            }
            Engine.ActiveChanged(gameObject, before);
        }

        internal void Attach(Transform p)
        {
            parentTransform = p;
            p.children.Add(this);
            gameObject.scene = null;
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetSiblingIndex(int index)
        {
            if ((object)parentTransform == null)
            {
                return;
            }
            List<Transform> list = parentTransform.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public Vector3 position
        {
            get { return (object)parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = (object)parentTransform == null ? value : value - parentTransform.position; }
        }

        public Quaternion rotation
        {
            get { return (object)parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = (object)parentTransform == null ? value : Quaternion.Euler(value.eulerAngles - parentTransform.rotation.eulerAngles); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }
    }

    // Every GameObject's transform is a RectTransform (stand-in). sizeDelta = offsetMax - offsetMin.
    public sealed class RectTransform : Transform
    {
        public Vector2 offsetMin;
        public Vector2 offsetMax;

        internal RectTransform()
        {
        }

        public Vector2 sizeDelta
        {
            get { return new Vector2(offsetMax.x - offsetMin.x, offsetMax.y - offsetMin.y); }
            set
            {
                Vector2 size = sizeDelta;
                float dx = (value.x - size.x) / 2f;
                float dy = (value.y - size.y) / 2f;
                offsetMin = new Vector2(offsetMin.x - dx, offsetMin.y - dy);
                offsetMax = new Vector2(offsetMax.x + dx, offsetMax.y + dy);
            }
        }
    }
}

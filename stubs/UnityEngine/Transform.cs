// Stand-in for Unity's Transform: the hierarchy, local and world poses, and Find, which makes a
// missing child path as blank placeholder objects (the widgets and art of a scene that has no file).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localEuler;
		Vector3 scale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				SetParent(value);
				rotation = worldRotation;
				Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
				scale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
				position = worldPosition;
				Engine.Refresh(go);
			}
		}

		internal void SetParent(Transform value)
		{
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			else
			{
				Engine.RemoveRoot(go);
			}
			parentTransform = value;
			if (value != null)
			{
				value.children.Add(this);
			}
			else
			{
				Engine.AddRoot(go);
			}
		}

		static float Divide(float a, float b)
		{
			return b == 0 ? a : a / b;
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(children).GetEnumerator();
		}

		public Transform Find(string relativePath)
		{
			Transform t = this;
			foreach (string part in relativePath.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.children)
				{
					if (child.go.name == part && !child.go.destroyed)
					{
						next = child;
						break;
					}
				}
				// Unity's Find returns null when a part of the path is missing. Here an
				// unregistered placeholder is made and parented instead, so this Find always
				// returns a transform.
				if (next == null)
				{
					GameObject blank = new GameObject(part, false);
					blank.placeholder = true;
					blank.transform.SetParent(t);
					next = blank.transform;
				}
				t = next;
			}
			return t;
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.parentTransform)
			{
				if (t == parent)
				{
					return true;
				}
			}
			return false;
		}

		// Turns the object about y and x to face the point; worldUp is taken as up.
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			// worldUp is never read, so the roll is always 0. Unity uses worldUp to set the roll.
			Vector3 d = worldPosition - position;
			float yaw = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI);
			float pitch = (float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI);
			rotation = Quaternion.Euler(pitch, yaw, 0);
		}

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set
			{
				localRot = value;
				localEuler = value.eulerAngles;
			}
		}

		public Vector3 localEulerAngles
		{
			get { return localEuler; }
			set
			{
				localEuler = value;
				localRot = Quaternion.Euler(value);
			}
		}

		public Vector3 localScale
		{
			get { return scale; }
			set { scale = value; }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get
			{
				if (parentTransform == null)
				{
					return localPos;
				}
				return parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPos);
			}
			set
			{
				if (parentTransform == null)
				{
					localPos = value;
					return;
				}
				Vector3 local = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
				Vector3 s = parentTransform.lossyScale;
				localPos = new Vector3(Divide(local.x, s.x), Divide(local.y, s.y), Divide(local.z, s.z));
			}
		}
	}
}

// Stand-in for the inspector attributes of Unity the scripts carry; they change nothing here.
using System;

namespace UnityEngine
{
	public sealed class HideInInspector : Attribute { }

	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public sealed class ExecuteInEditMode : Attribute { }

	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}
}

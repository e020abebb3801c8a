using AnimationOrTween;
using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	///     Defines the direction in which a sequence of actions is played.
	/// </summary>
	public enum Direction
	{
		/// <summary>
		///     The sequence is played backwards.
		/// </summary>
		Reverse = -1,

		/// <summary>
		///     The sequence switches to the opposite of its current direction.
		/// </summary>
		Toggle = 0,

		/// <summary>
		///     The sequence is played forwards.
		/// </summary>
		Forward = 1,
	};

	/// <summary>
	///     Defines the condition under which the object will be disabled when
	///     the sequence of actions is completed.
	/// </summary>
	public enum DisableCondition
	{
		/// <summary>
		///     The game object will not be disabled.
		/// </summary>
		DoNotDisable = 0,

		/// <summary>
		///     The object will be disabled if the sequence of action is played in
		///     the forward direction.
		/// </summary>
		DisableAfterForward = 1,

		/// <summary>
		///     The object will be disabled if the sequence of actions is played
		///     the reverse direction.
		/// </summary>
		DisableAfterReverse = -1,
	};

	/// <summary>
	///     Defines how a disabled object is treated when the sequence of
	///     actions is started.
	/// </summary>
	public enum EnableCondition
	{
		/// <summary>
		///     Nothing is done with a disabled object.
		/// </summary>
		DoNothing = 0,

		/// <summary>
		///     A disabled object is enabled before the sequence is played.
		/// </summary>
		EnableThenPlay = 1,

		/// <summary>
		///     The sequence is played regardless of the disabled state.
		/// </summary>
		IgnoreDisabledState = 2,
	};
}

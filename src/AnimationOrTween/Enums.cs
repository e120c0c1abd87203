using UnityEngine;


namespace AnimationOrTween
{
	/// <summary>
	/// Types of events that can trigger a tween.
	/// </summary>

	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
	}

	/// <summary>
	/// Direction the animation will play.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The values are signed so a direction can be used as -1, 0 or +1.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Condition that must be met in order for the animation to be disabled.
	/// </summary>

	public enum DisableCondition
	{
        /// <summary>
        /// Signs match Direction, so a condition can be compared with the direction just played.
        /// </summary>
        DisableAfterReverse = -1,
		DoNotDisable = 0,
        DisableAfterForward = 1,
	}

	/// <summary>
	/// Condition that must be met for the animation to be enabled.
	/// </summary>
	
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}
}

using System;

/// <summary>
/// What a tween changes. Each *X member is one flag and TweenProperties runs exactly one of them;
/// any other value, such as several flags OR-ed together, only waits and completes. The other
/// names are aliases of those flags used by the tween entries (MOVE/SCALE/ROTATE by
/// AutoTweenProperties, Move/FadeSelf by SelfTweenProperties); FadeChild has a flag of its own,
/// which no single tween handles.
/// </summary>
[Flags]
public enum TweenAction
{
	MoveX = 1 << 0,
	MoveLocalX = 1 << 1,
	RotateX = 1 << 2,
	ScaleX = 1 << 3,
	AlphaX = 1 << 4,
	TextAlphaX = 1 << 5,
	PercentX = 1 << 6,
	FadeChild = 1 << 7,

	MOVE = MoveX,
	ROTATE = RotateX,
	SCALE = ScaleX,

	Move = MoveX,
	FadeSelf = AlphaX
}

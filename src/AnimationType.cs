/// <summary>
/// Play mode of MeshAnimation.startAnimate.
/// </summary>
public enum AnimationType
{
	Once,
	StopOnEnd,
	BackwardOnce,
};

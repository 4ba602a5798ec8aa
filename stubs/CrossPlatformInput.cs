// Stand-in for Standard Assets' cross-platform input: collsionsDetection only has the using.
namespace UnityStandardAssets.CrossPlatformInput {
	public static class CrossPlatformInputManager { }
}

// Stand-in for the DOTween and SimpleJSON plug-ins: the scripts only name their namespaces in using lines.
namespace DG.Tweening { internal static class Namespace { } }
namespace SimpleJSON { internal static class Namespace { } }

// Stand-in for the HOTween tweening library (namespace Holoville.HOTween): two scripts import the namespace
// (GameSettingsBtn, GoogleGameBtn) and use nothing from it, so the namespace only has to exist.
namespace Holoville.HOTween
{
	/// <summary>Placeholder so the namespace exists; no script calls HOTween.</summary>
	public static class HOTween { }
}

/*
 * Per-frame exit hook; implementations check the back key in HandleUpdate.
 */
namespace Fancy.Android.ThirdParty
{
    public interface IAndroidExit
    {
        void HandleUpdate();
    }
}

/*
 * Interface with one parameterless method, HandleMonoUpdate, that implementers provide.
 */
namespace Fancy.Android.ThirdParty
{
    public interface IQuitApp
    {
        void HandleMonoUpdate();
    }
}

/*
 * Analytics contract: Init, level start, finish and fail events by level string, and custom
 * events.
 */
namespace Fancy.ThirdParty
{
    public interface IFancyAnalytics
    {
        void Init();
        void StartLevel(string level);
        void FinishLevel(string level);
        void FailLevel(string level);
        void CustomEvent(string eventId, string info);
    }
}

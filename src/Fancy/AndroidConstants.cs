/*
 * Integer constants matching Android layout sizes, RelativeLayout rule ids and View visibility
 * flags, passed as plain ints through JNI calls.
 */
namespace Fancy
{
    public class AndroidConstants
    {
        public const int MATCH_PARENT = -1;
        public const int WRAP_CONTENT = -2;

        public const int ALIGN_PARENT_BOTTOM = 12;
        public const int CENTER_IN_PARENT = 13;

        public const int VIEW_VISIBLE = 0x00000000;
        public const int VIEW_VISIBLINVISIBLE = 0x00000004;
        public const int VIEW_GONE = 0x00000008;
    }
}

/*
 * Pairs an unsigned size field with an unsigned time value.
 */
namespace DralaRix.classes
{
    internal struct LASTINPUTINFO {

        public uint cbSize;
     
        public uint dwTime;

    }


}

/*
 * Declares a class with no state and a constructor that does nothing.
 */
using UnityEngine;

namespace Ferr
{
    public class SOUtil
    {
        public SOUtil()
        {
        }
    }
}

/*
 * Two UV modes, Scaled or Stretched, with Scaled as the zero default.
 */
using UnityEngine;

namespace LineWorks
{
    public enum UvMode
    {
        Scaled, Stretched
    }
}

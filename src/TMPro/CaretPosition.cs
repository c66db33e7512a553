/*
 * Caret placement: None as the zero default, otherwise Left or Right.
 */
using UnityEngine;

namespace TMPro
{
    public enum CaretPosition
    {
        None,
        Left,
        Right
    }
}

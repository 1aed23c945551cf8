/*
 * Two delegate types: a parameterless callback and one that passes a message string.
 */
using System;

namespace torsaTo
{
    public delegate void ActionProgressBarParam();
    public delegate void SetQueueMessageParam(String message);
}

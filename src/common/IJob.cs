/*
 * A job contract with before, run and after steps, plus a message.
 */
using System;

namespace torsaTo.common
{
    public interface IJob
    {
        void beforeAction();
        void runAction();
        void afterAction();
        String Message { get; }
    }
}

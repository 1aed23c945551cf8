/*
 * A work item opened with or without a parameter; SetContent hands over a user control.
 */
using System;
using System.Windows.Controls;

namespace torsaTo.common
{
    public interface IWorkItem
    {
        void open(Object param);
        void open();
    }

    public delegate void SetContent(UserControl panel);
}

/*
 * An authorization window contract whose single member reports a boolean result.
 */
using System.Windows;
using System.Windows.Controls;

namespace torsaTo.modules.authorization.views
{
    public interface IAuthWindow
    {
        bool GetResult();
    }
}

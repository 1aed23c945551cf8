/*
 * Base for screens: the constructor stores the panel setter and calls initialize, which creates
 * panel before any derived constructor body runs; open passes panel to the setter, then calls
 * onSetPanel, with setParam first when given a parameter.
 */
using System.Windows;
using System.Windows.Controls;

namespace torsaTo.common
{
    public abstract class WorkItem : IWorkItem
	{
		SetContent setPanel;
		protected UserControl panel;
		
		abstract protected void initialize();
		abstract protected void setParam(object param);
		abstract protected void onSetPanel();
		
		public WorkItem(SetContent method)
		{
			setPanel = method;
			initialize();
		}
		
		public void open(object param) {
			setParam(param);
			setPanel(panel);
			onSetPanel();
			
		}
		
		public void open() {
			setPanel(panel);
			onSetPanel();
		}
	}
}

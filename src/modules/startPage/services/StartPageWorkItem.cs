/*
 * Work item for the start page. initialize creates a StartPagePanel as its panel, while setParam
 * and onSetPanel do nothing.
 */
using torsaTo.common;
using torsaTo.modules.startPage.views;
using torsaTo.modules.users.services;

namespace torsaTo.modules.startPage.services
{
    public class StartPageWorkItem : WorkItem
    {
        public StartPageWorkItem(SetContent method)
            : base(method)
        {

        }

        protected override void initialize()
        {
            panel = new StartPagePanel();
        }

        protected override void setParam(object param)
        {
        }

        protected override void onSetPanel()
        {
        }
    }
}

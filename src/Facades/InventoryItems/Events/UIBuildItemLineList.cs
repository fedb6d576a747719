/*
 * List of build-item line facades that keeps each line pointed at the owning UIBuildItem, whether
 * the line is inserted, already present when the parent is injected, or created through
 * GetNewLineItem.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems.Events
{
    public class UIBuildItemLineList : UIEntityList<UIBuildItemLine, IBuildItemEventLine>
    {
        public UIBuildItemLineList()
        {
            
        }
        public UIBuildItemLineList(IList<IBuildItemEventLine> autoBuildLine) : base(autoBuildLine)
        {
            
        }
        protected override void InsertItem(int index, UIBuildItemLine item)
        {
            base.InsertItem(index, item);
            // Lines inserted before a parent is injected receive null here and are updated later
            // by InjectParentUIEvent.
            item.InjectParentUIEvent(_parent);
        }

        protected override IBuildItemEventLine GetNewBusinessObject()
        {
            return Context.CreateService<IBuildItemEventService>().GetNewLine();
        }

        UIBuildItem _parent;
        internal void InjectParentUIEvent(UIBuildItem parent)
        {
            _parent = parent;
            this.ForEach(x => x.InjectParentUIEvent(parent));
        }

        public UIBuildItemLine GetNewLineItem()
        {
            // The new line gets a fresh business line from the event service, the parent and the
            // context, but is not added to this list.
            var newLineItem = new UIBuildItemLine(GetNewBusinessObject());
            newLineItem.InjectParentUIEvent(_parent);
            newLineItem.SetContext(Context);
            return newLineItem;
        }
    }
}

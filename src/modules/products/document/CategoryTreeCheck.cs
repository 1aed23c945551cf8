/*
 * Mirrors a category tree from the product web service as checkable nodes, built recursively from
 * the response with every node unticked. setChecked ticks each node whose id is in a list.
 * getChecked collects the ticked ids back in depth-first order, parent before children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torsaTo.webservice.products;

namespace torsaTo.modules.products.document
{
    public class CategoryTreeCheck
    {
        public CategoryTreeCheck(categoryResponse response)
        {
            // Throws if the response has no id, because Value is read from a nullable.
            Id = response.id.Value;
            Name = response.name;
            Checked = false;
            Children = new List<CategoryTreeCheck>();
            if (response.children != null)
            {
                for (int i = 0; i < response.children.Length; i++)
                {
                    Children.Add(new CategoryTreeCheck(response.children[i]));
                }
            }
        }

        
        public long Id { get; set; }
        public string Name { get; set; }
        public List<CategoryTreeCheck> Children { get; set; }
        public bool Checked { get; set; }

        public void setChecked(List<long> ids)
        {
            // This only ticks; a node that is already checked stays checked even when its id is
            // not in the list.
            if (ids.Contains(Id))
            {
                Checked = true;
            }
            Children.ForEach(c=>c.setChecked(ids));
        }

        public List<long> getChecked()
        {
            List<long> result = new List<long>();
            if (Checked)
            {
                result.Add(Id);
            }
            foreach (CategoryTreeCheck child in Children)
            {
                result.AddRange(child.getChecked());
            }
            return result;
        }
    }
}

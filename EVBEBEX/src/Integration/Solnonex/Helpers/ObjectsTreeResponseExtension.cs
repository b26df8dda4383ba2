/*
 * Flattens a grouped object tree into one list: objects gathered from each child group come first,
 * then the node's own objects, which are added only when its group type is Company.
 */
using EVBEBEX.Integration.Solnonex.Models;
using EVBEBEX.Integration.Solnonex.Models.Responses;
using System.Collections.Generic;
using System.Linq;

namespace EVBEBEX.Integration.Solnonex.Helpers
{
    public static class ObjectsTreeResponseExtension
    {
        public static List<ObjectModel> GetAllObjects(this ObjectsTreeResponse tree)
        {
            List<ObjectModel> result = new List<ObjectModel>(100);

            if (tree.ObjectGroups != null && tree.ObjectGroups.Any())
            {                
                foreach (var item in tree.ObjectGroups)
                {
                    result.AddRange(item.GetAllObjects());
                }
            }
            // Direct objects on nodes of any other group type are skipped; a null Objects list
            // adds nothing.
            if(tree.GroupType == (int)TreeGroupType.Company && tree.Objects != null)
            {
                result.AddRange(tree.Objects);
            }

            return result;
        }
    }
}

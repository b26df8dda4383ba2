/*
 * Drives the main form's object list and the detail panes for the selected object. When the
 * application raises its list-changed event, the handler is moved onto the form's thread. It then
 * rebuilds or re-filters listObjects, keeps the current selection by Id, and enables the import
 * and clear menu items according to whether the event's list is empty. Loading and searching both
 * take a snapshot of mainapp.ListItems, build ListViewItem rows on a worker thread, and swap them
 * into the control through SynchronizedInvoke. thrListObjects holds the newest worker, and a new
 * request aborts the previous one first. Selecting exactly one row fills the card and the user,
 * section and zone lists; an empty selection clears them after a short delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EVBEBEX.DBExchange;
using EVBEBEX.DBExchange.Data;
using EVBEBEX.Kobra8NetSdk;
using DBExchange.Properties;
using AppNetConfiguration;
using System.Runtime.CompilerServices;

namespace DBExchange.ViewModel
{
    public class Objects:MainModel
    {
        #region // внутренние переменные и константы

        /// <summary>
        /// Holds the newest worker started by ListLoadObjects or ListSearchObjects, so the next
        /// request can abort it before replacing it.
        /// </summary>
        private Thread thrListObjects;

        /// <summary>
        /// Column index handed to the ListViewItemComparer of listObjects after each rebuild; the
        /// other three fields do the same for the user, section and zone lists, and -1 is their
        /// starting value.
        /// </summary>
        public int SortColumn_object = -1;
        public int SortColumn_user = -1;
        public int SortColumn_section = -1;
        public int SortColumn_zone = -1;

        public Objects(FormMain frm) : base(frm)
        {
            // The subscription is made once here and never removed in this class, so every
            // RefreshList event runs OnRefreshList for the life of this object.
            mainapp.RefreshList += MainApp_RefreshList;
        }

        #endregion

        #region // загрузка обектов


        #region // события

        // список объектов поменялся
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MainApp_RefreshList(List<DataExCollectionItem> e)
        {
            // OnRefreshList reads txtSearch and changes menu items, so it is routed through
            // ThreadSafeInvoke to run on the form's thread.
            ThreadSafeInvoke(() => OnRefreshList(e));
        }

        // список объектов поменялся
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnRefreshList(List<DataExCollectionItem> e)
        {
            // The search text picks the rebuild: non-blank text re-runs the filter, blank or
            // whitespace-only text loads everything. In both cases the Id of the selected row is
            // read first, so the same object can be selected again afterwards.
            var str = formMain.txtSearch.Text;
            if (!string.IsNullOrWhiteSpace(str))
            {
                ListSearchObjects(str, ListSelectObjectIndex());
            }
            else
            {
                ListLoadObjects(ListSelectObjectIndex());
            }

            // The menu state follows the list carried by the event, not the filtered view: a
            // search that matches nothing still leaves import and clear enabled if e has items.
            if (e.Count > 0)
            {
                formMain.menuImportItem.Enabled = true;
                formMain.menuClearItem.Enabled = true;
            }
            else
            {
                formMain.menuImportItem.Enabled = false;
                formMain.menuClearItem.Enabled = false;
            }

        }

        #endregion


        #region // список объектов

        // выбранный объект
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataExCollectionItem ListSelectObjectItem()
        {
            // Resolves the first selected row in two steps. Column 0 is parsed as an Id and looked
            // up; if no item has that Id, the text of column 1 (the Number) is tried instead.
            // Returns null when nothing is selected or neither lookup finds an item.
            DataExCollectionItem r = null;
            if (formMain.listObjects.SelectedItems.Count > 0)
            {
                var id_str = formMain.listObjects.SelectedItems[0].SubItems[0].Text;
                var id = int.Parse(id_str);
                var o = mainapp.GetItem(id);
                if (o != null)
                    r = o;
                else
                {
                    r = mainapp.GetItem(formMain.listObjects.SelectedItems[0].SubItems[1].Text);
                }
            }
            return r;
        }


        // индекс выбранного объекта
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ListSelectObjectIndex()
        {
            // Gives the Id text of column 0 as an int, for example row "12" gives 12. It returns
            // -1 when nothing is selected, and the catch also turns unparsable text into -1, so
            // callers treat it as no selection.
            try
            {
                if (formMain.listObjects.SelectedItems.Count > 0)
                {
                    var id_str = formMain.listObjects.SelectedItems[0].SubItems[0].Text;
                    return int.Parse(id_str);
                }
            }
            catch
            {
                // skip
            }

            return -1;
        }

        // загрузить список объектов
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ListLoadObjects(int select_ind = -1)
        {
            // The previous worker is aborted before the field is overwritten, so thrListObjects
            // always refers to the latest request.
            if (thrListObjects != null)
                thrListObjects.Abort();

            // The lambda captures select_ind, so the Id to reselect travels with this request to
            // its thread.
            thrListObjects = new Thread(new ThreadStart(() => ListLoadObjectsAsync(select_ind)));
            thrListObjects.Start();
        }

        // поиск объекта
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ListSearchObjects(string value, int select_ind = -1)
        {
            if (thrListObjects != null)
                thrListObjects.Abort();

            thrListObjects = new Thread(new ThreadStart(() => ListSearchObjectsAsync(value, select_ind)));
            thrListObjects.Start();
        }



        // асинхронный обработчик - поиск объектов
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ListSearchObjectsAsync(string e, int select_ind)
        {
            // Matching ignores case because both the query and each field are upper-cased with the
            // invariant culture. A row matches when any of the six fields contains the query;
            // "mos" becomes "MOS" and matches a City of "Moscow".
            var value = e.ToUpperInvariant();
            // An empty collection or empty query goes to the full load in the else branch.
            // RemoveMissingObjects passes the raw search text, so an empty box there shows every
            // object.
            if (mainapp.ListItems.Count > 0 && value.Length > 0)
            {
                var tmplst = new List<ListViewItem>();
                // ToArray takes a snapshot, so the loop reads a copy rather than the live
                // collection.
                foreach (var item in mainapp.ListItems.ToArray())
                {
                    // Each MainObject is cast to ExObject; an item of another type makes the cast
                    // throw InvalidCastException.
                    var o = (ExObject)item.MainObject;
                    if (o.Number.ToUpperInvariant().Contains(value) ||
                        o.Type.ToUpperInvariant().Contains(value) ||
                        o.Name.ToUpperInvariant().Contains(value) ||
                        o.City.ToUpperInvariant().Contains(value) ||
                        o.Region.ToUpperInvariant().Contains(value) ||
                        o.Adds.ToUpperInvariant().Contains(value))
                    {
                        // Columns are Id, Number, Name. The order matters: ListSelectObjectItem,
                        // RemoveMissingObjects and the reselect step read column 0 as the Id and
                        // column 1 as the Number.
                        ListViewItem lvi =
                            new ListViewItem(new[] { o.Id.ToString(), o.Number, o.Name });
                        tmplst.Add(lvi);
                    }
                }

                // The whole swap runs in one call on the control's thread. BeginUpdate/EndUpdate
                // hold back repainting while the rows are replaced. After the explicit Sort, a new
                // comparer built from SortColumn_object and the current Sorting order is assigned.
                SynchronizedInvoke(formMain.listObjects, () =>
                {
                    formMain.listObjects.BeginUpdate();
                    formMain.listObjects.Items.Clear();
                    formMain.listObjects.Items.AddRange(tmplst.ToArray());
                    formMain.listObjects.EndUpdate();
                    formMain.listObjects.Sort();
                    formMain.listObjects.ListViewItemSorter =
                        new ListViewItemComparer(SortColumn_object, formMain.listObjects.Sorting);
                });

                // -1 means there is no earlier selection to restore.
                if (select_ind != -1)
                {
                    // выбрать в списке 
                    try
                    {
                        SynchronizedInvoke(formMain.listObjects, () =>
                        {
                            // The selection is found by the whole Id text in column 0, so Id 1
                            // never picks the row of Id 12.
                            var lvi = formMain.listObjects.FindItemWithText(select_ind.ToString(), false, 0, false);
                            if (lvi != null)
                                lvi.Selected = true;
                        });
                    }
                    catch
                    {
                        // skip
                    }
                }

                try
                {
                    // The count label is written on the form's thread.
                    SynchronizedInvoke(formMain.listObjects, () => formMain.lbObjectsCount.Text = formMain.listObjects.Items.Count.ToString());
                }
                catch
                {
                    // skip
                }
            }
            else
            {
                // The full load runs on this same worker thread, so thrListObjects still refers to
                // it and a later request can abort it.
                ListLoadObjectsAsync(select_ind);
            }
        }


        // удалить выбранные объекты и пересобрать список
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void RemoveMissingObjects()
        {
            // Walks every selected row with the same Id-then-Number lookup as
            // ListSelectObjectItem, and removes each item it finds from mainapp.ListItems. A row
            // that matches neither way is skipped.
            for (var i = 0; i < formMain.listObjects.SelectedItems.Count; i++)
            {
                var item = mainapp.GetItem(int.Parse(formMain.listObjects.SelectedItems[i].SubItems[0].Text));
                if (item == null)
                    item = mainapp.GetItem(formMain.listObjects.SelectedItems[i].SubItems[1].Text);

                if (item != null)
                    mainapp.ListItems.Remove(item);
            }

            // The list is rebuilt with the current search text. The Id passed for reselection
            // belongs to a row whose item was just removed, so the rebuilt list has no row with
            // that Id and nothing is selected.
            ListSearchObjects(
                formMain.txtSearch.Text,
                ListSelectObjectIndex());
        }

        // удалить выбранный объект
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void RemoveSelectedObject()
        {
            // Only the first selected row is removed: its row goes from listObjects first, then
            // its item from mainapp.ListItems. Nothing happens when the lookup returns null.
            if (formMain.listObjects.SelectedItems.Count > 0)
            {
                var o = ListSelectObjectItem();
                if (o != null)
                {
                    SynchronizedInvoke(formMain.listObjects, () =>
                    {
                        formMain.listObjects.BeginUpdate();
                        formMain.listObjects.Items.RemoveAt(formMain.listObjects.SelectedItems[0].Index);
                        formMain.listObjects.EndUpdate();
                    });
                    mainapp.ListItems.Remove(o);
                }
            }
        }

        // асинхронный обработчик - список объектов
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ListLoadObjectsAsync(int select_ind)
        {
            // Same snapshot and row layout as the search path, but with no filter, so every item
            // in mainapp.ListItems gets a row.
            var tmplst = new List<ListViewItem>();
            var items = mainapp.ListItems.ToArray();

            foreach (var item in items)
            {
                var o = (ExObject)item.MainObject;
                ListViewItem lvi = new ListViewItem(new[] {
                    o.Id.ToString(),
                    o.Number,
                    o.Name });

                tmplst.Add(lvi);
            }

            SynchronizedInvoke(formMain.listObjects, () =>
            {
                formMain.listObjects.BeginUpdate();
                formMain.listObjects.Items.Clear();
                formMain.listObjects.Items.AddRange(tmplst.ToArray());
                formMain.listObjects.EndUpdate();
                formMain.listObjects.Sort();
                formMain.listObjects.ListViewItemSorter =
                    new ListViewItemComparer(SortColumn_object, formMain.listObjects.Sorting);
            });

            // Unlike the search path, this path skips reselection when the rebuilt list is empty.
            if (select_ind != -1 && formMain.listObjects.Items.Count > 0)
            {
                // выбрать в списке 
                try
                {
                    SynchronizedInvoke(formMain.listObjects, () =>
                    {
                        var lvi = formMain.listObjects.FindItemWithText(select_ind.ToString(), false, 0, false);
                        if (lvi != null)
                            lvi.Selected = true;
                    });
                }
                catch
                {
                    // skip
                }
            }

            try
            {
                // The label shows the row count read on the control's thread after the swap.
                // Failures are swallowed, so a failed update leaves the old count.
                SynchronizedInvoke(formMain.listObjects, () => formMain.lbObjectsCount.Text = formMain.listObjects.Items.Count.ToString());
            }
            catch { 
                // skip
            }
        }

        #endregion
        #endregion

        #region // выбранный объект

        // клик по списку объектов
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ListObject_Select()
        {
            // The panes are filled only when exactly one row is selected. With several rows
            // selected, the delayed check below runs but clears nothing, because the count is not
            // zero.
            if (formMain.listObjects.SelectedItems.Count == 1)
            {
                // выбран объект
                var o = ListSelectObjectItem();
                if (o != null)
                {
                    ObjectProperties_SetProperty((ExObject)o.MainObject); // карточка
                    ListUser_SetList(o.ListUser); // список пользователей
                    ListSection_SetList(o.ListSection); // список Разделов
                    ListZone_SetList(o.ListZone); // список Зону
                }
            }
            else
            {
                // The empty-selection check is repeated after 50 ms on the form's thread. A
                // selection that is empty only for a moment, or that is made again within that
                // time, does not clear the panes. A disabled list is also left alone.
                new Thread(() =>
                  {
                      Thread.Sleep(50);
                      // если ничего не выбрано - свойства и списки очищаются
                      ThreadSafeInvoke(() =>
                      {
                          if (formMain.listObjects.SelectedItems.Count == 0 && formMain.listObjects.Enabled)
                          {
                              Object_Clear();
                          }
                      });
                  }).Start();
            }
        }



        // очистить выбранный объект
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Object_Clear()
        {
            // Clears the selection and the three sub-lists, switches TabControl1 to the tab named
            // by Resources.lst111, then blanks the card fields.
            formMain.listObjects.SelectedItems.Clear();
            formMain.listUsers.Items.Clear();
            formMain.listSections.Items.Clear();
            formMain.listZone.Items.Clear();
            formMain.TabSelect(formMain.TabControl1, Resources.lst111); // карточка
            ObjectProperties_Clear();
        }


        // форма объекта (карточка)
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ObjectProperties_Clear()
        {
            ObjectProperties_SetProperty("", "", "", "", "", "");
        }

        // форма объекта (карточка)
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ObjectProperties_SetProperty(ExObject o)
        {
            // A null object blanks the card instead of throwing.
            if (o != null)
                ObjectProperties_SetProperty(o.Number, o.Type, o.Name, o.City, o.Region, o.Adds);
            else
                ObjectProperties_Clear();
        }

        // форма объекта (карточка)
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ObjectProperties_SetProperty(string num, string type, string name, string city, string reg, string adds)
        {
            formMain.txtObjectNum.Text = num;
            formMain.txtObjectType.Text = type;
            formMain.txtObjectName.Text = name;
            formMain.txtObjectCity.Text = city;
            formMain.txtObjectRegion.Text = reg;
            formMain.txtObjectAdds.Text = adds;
        }
        #endregion


        #region // список подчиненных объекту пользователей


        // форма объекта (список Сотрудников)
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ListUser_SetList(List<ExUser> list)
        {
            // A null list leaves the existing rows untouched, while an empty list clears them. The
            // same holds for the section and zone lists below.
            if (list != null)
            { 
                var tmplst = new List<ListViewItem>();
                foreach (var list_user in list.ToArray())
                {
                    // Eight columns in this order: Id, Name, Role, KeyNumber, mobile, work and
                    // home phones, Adds. A column sorter indexed by SortColumn_user depends on it.
                    ListViewItem lvi =
                        new ListViewItem(new[] {
                            list_user.Id.ToString(),
                            list_user.Name,
                            list_user.Role,
                            list_user.KeyNumber,
                            list_user.PhoneMobile,
                            list_user.PhoneWork,
                            list_user.PhoneHome,
                            list_user.Adds });

                    tmplst.Add(lvi);
                }

                SynchronizedInvoke(formMain.listUsers, () =>
                {
                    formMain.listUsers.BeginUpdate();
                    formMain.listUsers.Items.Clear();
                    formMain.listUsers.Items.AddRange(tmplst.ToArray());
                    formMain.listUsers.EndUpdate();
                    formMain.listUsers.Sort();


                    // The comparer is rebuilt from SortColumn_user and the list's current Sorting,
                    // so the user list keeps the column last chosen for it.
                    formMain.listUsers.ListViewItemSorter = 
                        new ListViewItemComparer(SortColumn_user, formMain.listUsers.Sorting);
                });
            }
        }
        #endregion
        #region // список подчиненных объекту разделов

        // форма объекта (список Разделов)
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ListSection_SetList(List<ExSection> list)
        {
            if (list != null)
            {
                var tmplst = new List<ListViewItem>();
                foreach (var list_user in list.ToArray())
                {
                    // Sections show Id, Number as text and Name; the zone list below uses the same
                    // three-column shape.
                    ListViewItem lvi =
                        new ListViewItem(new[] {
                            list_user.Id.ToString(),
                            list_user.Number.ToString(),
                            list_user.Name });

                    tmplst.Add(lvi);
                }

                SynchronizedInvoke(formMain.listSections, () =>
                {
                    formMain.listSections.BeginUpdate();
                    formMain.listSections.Items.Clear();
                    formMain.listSections.Items.AddRange(tmplst.ToArray());
                    formMain.listSections.EndUpdate();
                    formMain.listSections.Sort();


                    // The section list keeps its own sort column, SortColumn_section, so it does
                    // not affect the user or zone lists.
                    formMain.listSections.ListViewItemSorter = 
                        new ListViewItemComparer(SortColumn_section, formMain.listSections.Sorting);
                });
            }
        }

        #endregion
        #region // список подчиненных объекту зоны

        // форма объекта (список Зоны)
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ListZone_SetList(List<ExZone> list)
        {
            if (list != null)
            {
                var tmplst = new List<ListViewItem>();
                foreach (var list_user in list.ToArray())
                {
                    ListViewItem lvi =
                        new ListViewItem(new[] {
                            list_user.Id.ToString(),
                            list_user.Number,
                            list_user.Name });

                    tmplst.Add(lvi);
                } 

                SynchronizedInvoke(formMain.listZone, () =>
                {
                    formMain.listZone.BeginUpdate();
                    formMain.listZone.Items.Clear();
                    formMain.listZone.Items.AddRange(tmplst.ToArray());
                    formMain.listZone.EndUpdate();
                    formMain.listZone.Sort();


                    // The zone list's comparer uses SortColumn_zone, the last of the four per-list
                    // sort columns.
                    formMain.listZone.ListViewItemSorter = 
                        new ListViewItemComparer(SortColumn_zone, formMain.listZone.Sorting);
                });
            }
        }
        #endregion
    }
}

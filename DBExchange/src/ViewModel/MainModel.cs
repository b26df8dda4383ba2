using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DBExchange.ViewModel
{
    public class MainModel
    {
        public MainApp mainapp;
        public FormMain formMain;
        public Form form;

        //----------------------------------------------------------
        #region << Конструктор класса MainModel >>
        public MainModel(FormMain frm)
        {
            formMain = frm;
            form = frm;
            // The cast throws InvalidCastException if getInstance returns something other than a
            // MainApp.
            mainapp = (MainApp)MainApp.getInstance();
        }

        public MainModel(Form frm)
        {
            // This overload leaves formMain null, so code using formMain needs the FormMain
            // constructor.
            form = frm;
            mainapp = (MainApp)MainApp.getInstance();
        }
        #endregion

        /// <summary>
        /// Безопасное выполнение кода в потокке формы
        /// </summary>
        /// <param name="action">процедура</param>
        //----------------------------------------------------------
        #region << Безопасное выполнение кода в потокке формы >>

        public void ThreadSafeInvoke(Action action)
        {
            // Every exception is swallowed, including those thrown by the action itself, so
            // callers never see a failure.
            try
            {
                if (!form.InvokeRequired) // если нет необходимости в инвоке
                { 
                    action();
                    return;
                }
                // Invoke blocks until the action has finished on the form's thread.
                form.Invoke(action); // если нужно - вызываем (1)
            }
            catch { }
        }

        /// <summary>
        /// Безопасное выполнение кода в указанном потокке
        /// </summary>
        /// <param name="sync">указанный поток</param>
        /// <param name="action">процедура</param>
        /// 
        public static void SynchronizedInvoke(ISynchronizeInvoke sync, Action action)
        {
            // As in ThreadSafeInvoke, any exception from the check, the marshal or the action is
            // discarded.
            try
            {
                if (!sync.InvokeRequired) // если нет необходимости в инвоке
                { 
                    action();
                    return;
                }
                // The action takes no parameters, so an empty argument array is passed.
                sync.Invoke(action, new object[] { }); // если нужно - вызываем (2)
            }
            catch { }
        }
        #endregion

        //----------------------------------------------------------
        #region << Вывод сообщений >>
        //----------------------------------------------------------
        /// Вывод стандартных сообщений об ошибке и исключениях
        /// <summary>
        /// Вывод сообщений об ошибке
        /// </summary>
        /// <param name="title">заголовок окна сообщения</param>
        /// <param name="msg">текст сообщения</param>
        /// 
        public static void msg_BOX_ERROR(string title, string msg)
        {
            MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Вывод сообщений об исключении
        /// </summary>
        /// <param name="title">заголовок окна сообщения</param>
        /// <param name="msg">текст сообщения</param>
        /// 
        public static void msg_BOX_EXC(string title, string msg)
        {
            // Exception messages use the Warning icon, which sets them apart from errors shown by
            // msg_BOX_ERROR.
            MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Вывод сообщений
        /// </summary>
        /// <param name="title">заголовок окна сообщения</param>
        /// <param name="msg">текст сообщения</param>
        /// 
        public static void msg_BOX_INF(string title, string msg)
        {
            MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Вывод сообщений вопросов с иконкой вопросов
        /// </summary>
        /// <param name="title">заголовок окна сообщения</param>
        /// <param name="msg">текст сообщения</param>
        /// <param name="icon">иконка окна сообщения</param>
        /// 
        public static DialogResult msg_BOX_QUESTIONS_YN(string title, string msg, MessageBoxIcon icon = MessageBoxIcon.Question)
        {
            // Returns DialogResult.Yes or DialogResult.No. The icon defaults to Question but can
            // be overridden.
            return MessageBox.Show(msg, title, MessageBoxButtons.YesNo, icon);
        }

        #endregion 

        //-------------------------------------------
        #region << Events-хэндлеры пользовательского графического интерфейса >>

        //-------------------------------------------
        /// Обработчик события нажатия на заголовке столбца ListView
        /// <param name="e">аргументы события: номер колонки и пр.</param>
        ///      
        public void ListSorting(ListView list, ColumnClickEventArgs e ,ref int sort_column)
        {
            // Verify that the user clicked on a new column. If so, reset the sorting.
            if (e.Column != sort_column && e.Column != -1)
            {
                // The caller keeps the current column through the ref parameter, so the same
                // variable must be passed on every click for toggling to work.
                sort_column = e.Column;
                list.Sorting = SortOrder.Ascending;
            }
            // If the user clicked on the same column, switch the sort order.
            else
            {
                // Any order other than Ascending, including None on the first click, becomes
                // Ascending.
                if (list.Sorting == SortOrder.Ascending)
                {
                    list.Sorting = SortOrder.Descending;
                }
                else
                {
                    list.Sorting = SortOrder.Ascending;
                }
            }
            // Call the sort method to manually sort.
            list.Sort();
            // Set the ListViewItemSorter property to a new ListViewItemComparer
            // object.
            list.ListViewItemSorter = new ListViewItemComparer(e.Column,
                                                              list.Sorting);
        }

        #endregion 
    }
}

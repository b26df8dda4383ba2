using EVBEBEX.DBExchange.Data;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EVBEBEX.DBExchange.Importers
{
    public partial class Lavina6
    {
        /// <summary>
        /// One object by its number with its sections, zones and users; a null from any reader
        /// fails the whole import, as in ImportAll.
        /// </summary>
        public ImportResult ImportSingle(string number)
        {
            // Time covers all four reads, whatever the outcome.
            var startTime = DateTime.Now;

            try
            {
                // The readers run in turn, each even after an earlier one has returned null.
                var item = this.GetListB(number);
                var listSection = this.GetListSection(number);
                var listZone = this.GetListZone(number);
                var listUser = this.GetListUser(number);

                if (item is null || listSection is null || listZone is null || listUser is null)
                {
                    // Raised on its own task, so the result returns without waiting for handlers.
                    Task.Factory.StartNew(() => ThrowOnErrorImport());
                    return new ImportResult { Time = DateTime.Now - startTime, Success = false, ErrorText = ExText.s[2550], };
                }

                return new ImportResult
                {
                    Time = DateTime.Now - startTime,
                    Success = true,
                    Data = new DataExCollection { ListObject = new List<ExObject> { item }, ListSection = listSection, ListZone = listZone, ListKey = new List<ExKey>(), ListUser = listUser, },
                };
            }
            catch (Exception ex)
            {
                // Handlers run on a pool thread, possibly after the result is returned.
                Task.Factory.StartNew(() => OnErrorImport?.Invoke(this, new Arguments.ErrorArgs(ex.Message, ex.StackTrace)));

                return new ImportResult { Time = DateTime.Now - startTime, Success = false, ErrorText = ExText.s[2550], };
            }
        }
    }
}

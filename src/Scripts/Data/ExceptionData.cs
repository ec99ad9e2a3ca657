using System;
using SQLite;

namespace Assets.Scripts.Data {
    #region Exceptions

    /// <summary>
    /// Contains main data and execption stacktrace text.
    /// </summary>
    public class ExceptionData
    {
        /// <summary>
        /// Is it already sent or not.
        /// </summary>
        public bool Sended { get; set; }

        /// <summary>
        /// Assigned by SQLite on insert.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Execption stacktreace.
        /// </summary>
        public string Exception { get; set; }

        public ExceptionData(string exc)
        {
            Exception = exc;
            Sended = false;
        }

        /// <summary>
        /// SQLite needs a parameterless constructor to build rows on read.
        /// </summary>
        public ExceptionData()
        {
            Sended = false;
        }
    }

    #endregion
}

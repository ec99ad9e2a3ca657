using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using SQLite;
using UnityEngine;

namespace Assets.Scripts.Data {
    public class DBHelper : IDisposable {
        private SQLiteConnection _connection;

        /// <summary>
        /// The database is in StreamingAssets under the data path. A missing file only shows a
        /// warning window; the open flags include Create, so an empty file is made and the
        /// connection still opens.
        /// </summary>
        public DBHelper (string DatabaseName) {
            string filepath = Application.dataPath + "/StreamingAssets/" + DatabaseName;

            if (!File.Exists(filepath)) {
                Controllers.UI.WindowController.I.Show("Database problem", "Database problem", null);
            }

            var _fullPath = filepath;
            _connection = new SQLiteConnection(_fullPath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create);
            Debug.Log("Final PATH: " + _fullPath);
        }

        public void CreateDB<T>() {
            lock (_connection) { _connection.CreateTable<T>(CreateFlags.None); }
        }

        /// <summary>
        /// The lock guards the table work on the worker thread, so this call
        /// returns before the table exists.
        /// </summary>
        public void CreateDBAsync<T>() {
            lock (_connection) {
                new Thread(() => { lock (_connection) { _connection.CreateTable<T>(CreateFlags.None); } }).Start();
            }
        }

        public void DeleteDB<T>() {
            lock (_connection) { _connection.DropTable<T>(); }
        }

        public void DeleteDBAsync<T>() {
            lock (_connection) {
                new Thread(() => { lock (_connection) { _connection.DropTable<T>(); } }).Start();
            }
        }

        /// <summary>
        /// The query is lazy and runs each time it is enumerated.
        /// </summary>
        public IEnumerable<T> GetAll<T>()
            where T : new() {
            return _connection.Table<T>();
        }

        /// <summary>
        /// Adds the data to Data Base
        /// </summary>
        public T AddField<T>(T t) {
            lock (_connection) { _connection.Insert(t); }
            return t;
        }

        /// <summary>
        /// executes asyncronously
        /// Adds the data to Data Base 
        /// </summary>
        public T AddFieldAsync<T>(T t) {
            lock (_connection) {
                new Thread(() => { lock (_connection) { _connection.Insert(t); } }).Start();
            }
            return t;
        }

        /// <summary>
        /// executes asyncronously
        /// Adds all data to Data Base 
        /// </summary>
        public IEnumerable<T> AddAllAsync<T>(IEnumerable<T> t) {
            lock (_connection) {
                new Thread(() => { lock (_connection) { _connection.InsertAll(t); } }).Start();
            }            
            return t;
        }

        /// <summary>
        /// Adds all enum data to Data Base 
        /// </summary>
        public IEnumerable<T> AddAll<T>(IEnumerable<T> t)
        {
            lock (_connection) { _connection.InsertAll(t); }
            return t;
        }

        /// <summary>
        /// Updates field by the primary attribute in DB
        /// </summary>
        public T UpdateField<T>(T t) {
            lock (_connection) { _connection.Update(t); }
            return t;
        }
        /// <summary>
        /// executes asyncronously
        /// Updates field by the primary attribute in DB
        /// </summary>
        public T UpdateFieldAsync<T>(T t) {
            lock (_connection) {
                new Thread(() => { lock (_connection) { _connection.Update(t); } }).Start();
            }
            return t;
        }

        /// <summary>
        /// Updates all fileds by the primary attribute in DB
        /// </summary>
        public IEnumerable<T> UpdateAll<T>(IEnumerable<T> t) {
            lock (_connection) { _connection.UpdateAll(t); }
            return t;
        }

        /// <summary>
        /// executes asyncronously
        /// Updates all fileds by the primary attribute in DB
        /// </summary>
        public IEnumerable<T> UpdateAllAsync<T>(IEnumerable<T> t) {
            lock (_connection) {
                new Thread(() => { lock (_connection) { _connection.UpdateAll(t); } }).Start();
            }
            return t;
        }

        /// <summary>
        /// Deletes field from DB by the key thet is taken from the object passed in
        /// </summary>
        public T DeleteField<T>(T t) {
            lock (_connection) { _connection.Delete(t); }
            return t;
        }

        /// <summary>
        /// executes asyncronously
        /// Deletes field from DB by the key thet is taken from the object passed in
        /// </summary>
        public T DeleteFieldAsync<T>(T t) {
            lock (_connection) {
                new Thread(() => { lock (_connection) { _connection.Delete(t); } }).Start();
            }
            return t;
        }

        /// <summary>
        /// Close Data Base Connection
        /// </summary>
        public void Dispose() {
            _connection.Dispose();
        }
    }
}

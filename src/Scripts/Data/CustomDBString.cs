/*
 * SQLite table row that stores string key-value pairs, keyed by an auto-incremented integer id.
 */
using System;
using SQLite;

namespace Assets.Scripts.Data {
    class CustomDBString {
        [AutoIncrement,PrimaryKey]
        public Int32 Id { get; set; }
        public String Key { get; set; }
        public String Value { get; set; }
    }
}

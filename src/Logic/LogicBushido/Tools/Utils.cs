/*
 * Static helpers for the hex battle logic. HexToWorld turns hex coordinates into flat world
 * points. GetAngleBetweenHex compares two such points with Vec2 to get an angle in degrees, and
 * GetNewDirection sorts that angle into one of six directions numbered 0 to 5. The block-count
 * methods walk MapData.Line between two hexes and read cells and units from
 * GameState.Instance.DynamycMap, so a map must be loaded before they run. The remaining methods
 * hash strings built from a room with MD5, and convert objects to and from JSON, BSON and bytes
 * through Newtonsoft.Json.
 */
using Assets.Logic.LogicBushido.Core;
using Assets.Logic.LogicBushido.Data.Rooms;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Assets.Logic.LogicBushido.Map;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Assets.Logic.LogicBushido.Tools
{
    public static class Utils
    {
        /// <summary>
        /// Layout constants for HexToWorld: HexR is half a column step (columns sit 150 apart and
        /// odd rows shift by 75), and HexH + HexS gives the row step of 80.
        /// </summary>
        private static float HexS = 54f;
        private static float HexH = 26f;
        private static float HexR = 75f;

        /// <summary>
        /// Sorts the angle from GetAngleBetweenHex into a direction. With the HexToWorld spacing,
        /// the right neighbour on the same row is at 0°, which matches no range and so gives 1. The
        /// upper-right neighbour is at (75, 80), about 46°, giving 0. Upper-left is about 133°,
        /// giving 5. Left is 180°, giving 4. Lower-left is about 226°, giving 3. Lower-right is
        /// about 313°, giving 2.
        /// </summary>
        public static int GetNewDirection(Hex currentHex, Hex newHex)
        {
            int angle = GetAngleBetweenHex(currentHex, newHex);

            if (angle >= 24 && angle < 90)
                return 0;
            if (angle >= 90 && angle < 167)
                return 5;
            if (angle >= 167 && angle < 206)
                return 4;
            if (angle >= 206 && angle < 270)
                return 3;
            if (angle >= 270 && angle < 330)
                return 2;
            return 1;
        }
        /// <summary>
        /// Returns the angle of the step from currentHex to newHex in whole degrees, counted
        /// anticlockwise from the +x axis. Vec2.Angle only yields 0 to 180, so a step with negative
        /// y is mirrored to 360 minus that value. The int cast then truncates the fraction.
        /// </summary>
        public static int GetAngleBetweenHex(Hex currentHex, Hex newHex)
        {
            Vec2 from = HexToWorld(newHex);
            Vec2 to = HexToWorld(currentHex);

            // newHex minus currentHex gives a vector that points from the current hex toward the
            // new one.
            Vec2 test = from - to;
            float answer = Vec2.Angle(new Vec2(1, 0), test);
            if (test.y < 0)
                answer = 360 - answer;

            return (int)answer;
        }

        /// <summary>
        /// Column X lands at X × 150, odd rows are shifted right by 75, and row Y lands at y = -Y ×
        /// 80, so higher rows sit lower. For example, X=2, Y=3 gives (375, -240). A null hex maps
        /// to the origin, and z does not affect the result.
        /// </summary>
        public static Vec2 HexToWorld(Hex hex, float z = 0)
        {
            if (hex == null)
                return new Vec2(0, 0);

            return new Vec2(hex.X * 2 * HexR + (hex.Y & 1) * HexR,
                            hex.Y * -1 * (HexH + HexS));
        }

        /// <summary>
        /// Hashes the room's hash string through GetHashFromString. A null room gives an empty
        /// string instead of a hash.
        /// </summary>
        public static string GetMD5Hash(this RoomBushido value)
        {
            if (value == null)
                return string.Empty;

            var sValue = value.GetRoomHashString();
            return GetHashFromString(sValue);
        }

        /// <summary>
        /// Builds a new list from each element's Clone() result. The list itself is separate from
        /// the source, and the items are only as separate as their Clone makes them.
        /// </summary>
        public static List<T> Clone<T>(this IList<T> listToClone) where T : ICloneable
        {
            return listToClone.Select(item => (T)item.Clone()).ToList();
        }

        /// <summary>
        /// Computes MD5 over the UTF-16 little-endian bytes of the string and returns it as Base64,
        /// so each result is 24 characters and equal strings give equal hashes. A null string
        /// throws from GetBytes.
        /// </summary>
        public static string GetHashFromString(string stringToHash)
        {
            byte[] array;
            string sValue;
            using (var md5 = new MD5CryptoServiceProvider())
            {

                array = Encoding.Unicode.GetBytes(stringToHash);
                sValue = Convert.ToBase64String(md5.ComputeHash(array));
            }

            return sValue;
        }

        /// <summary>
        /// Returns the direction followed by the next and the previous direction, wrapping within 0
        /// to 5. For example, 5 gives [5, 0, 4] and 0 gives [0, 1, 5].
        /// </summary>
        public static List<int> GetNeighboringDirections(int direction)
        {
            var neighboringDirections = new List<int>();
            neighboringDirections.Add(direction);
            neighboringDirections.Add(direction < 5 ? direction + 1 : 0);
            neighboringDirections.Add(direction > 0 ? direction - 1 : 5);
            return neighboringDirections;
        }

        /// <summary>
        /// Uses the same MD5 and Base64 steps as GetHashFromString, applied to the room's map
        /// string. A null room gives an empty string.
        /// </summary>
        public static string GetMapHash(this RoomBushido value)
        {
            if (value == null)
                return string.Empty;

            var sValue = value.GetMapHashString();
            byte[] array;
            string sValue2;
            using (var md5 = new MD5CryptoServiceProvider())
            {

                array = Encoding.Unicode.GetBytes(sValue);
                sValue2 = Convert.ToBase64String(md5.ComputeHash(array));
            }
            return sValue2;
        }

        /// <summary>
        /// Only 0 wraps (to 5). Any other value, even one outside 0 to 5, is just decremented.
        /// </summary>
        public static int PrevDirection(this int value)
        {
            return value != 0 ? value - 1 : 5;
        }

        /// <summary>
        /// Only 5 wraps (to 0). Any other value is just incremented.
        /// </summary>
        public static int NextDirection(this int value)
        {
            return value != 5 ? value + 1 : 0;
        }

        /// <summary>
        /// Uses the same MD5 and Base64 steps, applied to the room's unit-queue string. A null room
        /// gives an empty string.
        /// </summary>
        public static string GetUnitQueueHash(this RoomBushido value)
        {
            if (value == null)
                return string.Empty;

            var sValue = value.GetUnitQueueHashString();
            byte[] array;
            string sValue2;
            using (var md5 = new MD5CryptoServiceProvider())
            {

                array = Encoding.Unicode.GetBytes(sValue);
                sValue2 = Convert.ToBase64String(md5.ComputeHash(array));
            }
            return sValue2;
        }

        /// <summary>
        /// Uses the same MD5 and Base64 steps, applied to the room's deck string. A null room gives
        /// an empty string.
        /// </summary>
        public static string GetDeckHash(this RoomBushido value)
        {
            if (value == null)
                return string.Empty;

            var sValue = value.GetDeckHashString();
            byte[] array;
            string sValue2;
            using (var md5 = new MD5CryptoServiceProvider())
            {

                array = Encoding.Unicode.GetBytes(sValue);
                sValue2 = Convert.ToBase64String(md5.ComputeHash(array));
            }
            return sValue2;
        }

        /// <summary>
        /// Reads a BSON document from the bytes with Newtonsoft's BsonReader and maps it onto T. It
        /// reads what ToBson writes.
        /// </summary>
        public static T FromBson<T>(this byte[] data)
        {
            var memStream = new MemoryStream(data);
            memStream.Seek(0, SeekOrigin.Begin);

            var serializer = new JsonSerializer();
            var jsonTextReader = new BsonReader(memStream);
            return serializer.Deserialize<T>(jsonTextReader);
        }

        /// <summary>
        /// Writes t as a BSON document into a memory stream and returns the stream's contents. A
        /// null object gives an empty array rather than any BSON.
        /// </summary>
        public static byte[] ToBson(this object t)
        {
            if (t == null) return new byte[0];

            var memoryStream = new MemoryStream();
            var serializer = new JsonSerializer();
            var bw = new BsonWriter(memoryStream);
            serializer.Serialize(bw, t);
            return memoryStream.ToArray();
        }

        /// <summary>
        /// Appends each number followed by ", ", so [1, 2] gives "1, 2, " and an empty list gives
        /// an empty string.
        /// </summary>
        public static string IntListToString(this List<int> list)
        {
            string result=string.Empty;
            foreach (var item in list)
            {
                result += item;
                result += ", ";
            }
            return result;
        }

        public static T FromJson<T>(this string data)
        {
            return JsonConvert.DeserializeObject<T>(data);
        }

        public static string ToJson(this object t)
        {
            return JsonConvert.SerializeObject(t);
        }


        /// <summary>
        /// Accepts either JSON text or an object that already has the target type. Strings have
        /// their CRLF pairs removed and are parsed as JSON into T. Anything else is cast directly
        /// to T, which throws InvalidCastException when the runtime type does not fit.
        /// </summary>
        public static T DeSerialize<T>(this object obj)
        {
            if (obj is string)
            {
                return (obj as string).Replace("\r\n", string.Empty).FromJson<T>();
            }
            return (T) obj;
        }

        /// <summary>
        /// Byte arrays are returned as they are. Any other object goes through ToBson, so null
        /// gives an empty array.
        /// </summary>
        public static byte[] SerializeToByte(this object obj)
        {
            if (obj is byte[])
            {
                return (byte[])obj;
            }
            return obj.ToBson();
        }
        /// <summary>
        /// Copies the string's raw UTF-16 code units at two bytes per char, so "ab" gives 4 bytes.
        /// No encoding step is applied.
        /// </summary>
        public static byte[] GetBytes(this string str)
        {
            byte[] bytes = new byte[str.Length * sizeof(char)];
            System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        /// <summary>
        /// Returns the argument that follows "-token" on the process command line. If the flag
        /// appears several times, the last one that has a value after it wins. If the flag is
        /// absent, or only appears as the final argument, the result is null.
        /// </summary>
        public static string GetTokenFromArgs()
        {
            string token = null;
            string[] args = System.Environment.GetCommandLineArgs();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "-token")
                {
                    if (i < args.Length - 1) // Make sure this isn't last item
                    {
                        token = args[i + 1];
                    }
                }
            }

            return token;
        }

        /// <summary>
        /// Counts the cells that obstruct the line from attacker to target. Hexes at distance 0 or
        /// 1 from the attacker, the target hex itself and hexes without cell data are skipped. Each
        /// remaining cell adds at most one to the count.
        /// </summary>
        public static int GetBlockCount(Hex attackHex, Hex targetHex)
        {
            int blockCount = 0;

            var hexes = MapData.Line(attackHex, targetHex);
            foreach (var hex in hexes)
            {
                if (MapData.GetDistanceBetweenHex(attackHex, hex) <= 1)
                    continue;
                if(targetHex == hex )
                    continue;

                var cellData = GameState.Instance.DynamycMap.GetCell(hex);
                if(cellData == null)
                    continue;

                // A cell whose object id begins with '*' does not block by itself. It falls
                // through to the unit check instead, so a unit standing on it still counts.
                if (IsCellBlockObject(cellData) &&
                    (string.IsNullOrEmpty(cellData.ObjectId) || cellData.ObjectId[0] != '*'))
                {
                    blockCount++;
                }
                else if (GameState.Instance.DynamycMap.IsUnitOnCell(cellData))
                {
                    blockCount++;
                }
            }

            return blockCount;
        }

        /// <summary>
        /// Walks the same cells in the same order as GetBlockCount and stops at blocker number
        /// `number`. If that blocker is an object or a cell with passability -3, the result is
        /// null; if it is a unit, that unit is returned. For example, with number 2 and a line
        /// holding a unit and then a rock, the rock is second, so the result is null. Fewer
        /// blockers than `number`, or a number below 1, also give null.
        /// </summary>
        public static Data.Units.Unit GetUnitOnBlockCount(Hex attackHex, Hex targetHex, int number)
        {
            int blockCount = 0;

            var hexes = MapData.Line(attackHex, targetHex);
            foreach (var hex in hexes)
            {
                if (MapData.GetDistanceBetweenHex(attackHex, hex) <= 1)
                    continue;
                if (targetHex == hex)
                    continue;

                var cellData = GameState.Instance.DynamycMap.GetCell(hex);
                if (cellData == null)
                    continue;

                // Same blocking rule as GetBlockCount, passability -3 included.
                if (IsCellBlockObject(cellData) &&
                    (string.IsNullOrEmpty(cellData.ObjectId) || cellData.ObjectId[0] != '*'))
                {
                    blockCount++;
                    if (blockCount == number)
                        return null;
                }
                else if (GameState.Instance.DynamycMap.IsUnitOnCell(cellData))
                {
                    blockCount++;
                    if (number == blockCount)
                        return GameState.Instance.DynamycMap.GetUnitOnCell(cellData);
                }
            }
            return null;
        }

        /// <summary>
        /// Finds both units' hexes on the dynamic map and passes them to the hex overload.
        /// </summary>
        public static Data.Units.Unit GetUnitOnBlockCount(Data.Units.Unit attackUnit, Data.Units.Unit targetUnit, int number)
        {
            var attackHex = GameState.Instance.DynamycMap.GetUnitHex(attackUnit);
            var targetHex = GameState.Instance.DynamycMap.GetUnitHex(targetUnit);

            return GetUnitOnBlockCount(attackHex, targetHex, number);
        }

        /// <summary>
        /// A unit with the "norangebuff" effect ignores every obstruction and gets 0 before any map
        /// lookup.
        /// </summary>
        public static int GetBlockCount(Data.Units.Unit attackUnit, Data.Units.Unit targetUnit)
        {
            if (attackUnit.HaveEffectWithName("norangebuff"))
            {
                return 0;
            }
            var attackHex = GameState.Instance.DynamycMap.GetUnitHex(attackUnit);
            var targetHex = GameState.Instance.DynamycMap.GetUnitHex(targetUnit);

            return GetBlockCount(attackHex, targetHex);
        }


        /// <summary>
        /// True for a non-null cell that holds any object id or has passability -3. Units standing
        /// on the cell are not checked here.
        /// </summary>
        public static bool IsCellBlockObject(CellData cell)
        {
            return cell != null &&
                   (!string.IsNullOrEmpty(cell.ObjectId) || cell.Passability == -3);
        }
    }
    /// <summary>
    /// A small mutable 2D float vector, used for the hex angle maths.
    /// </summary>
    public class Vec2
    {
        public float x;
        public float y;
        public Vec2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float Mod()
        {
            return (float)Math.Sqrt(x * x + y * y);
        }

        public Vec2 Normalize()
        {
            float mod = Mod();
            return new Vec2(x / mod, y / mod);
        }

        public static float Mul(Vec2 first, Vec2 second)
        {
            return first.x * second.x + first.y * second.y;
        }

        /// <summary>
        /// Gives the unsigned angle between the two vectors, 0 to 180 degrees, as the acos of the
        /// dot product of their unit vectors. The turn direction is lost, and GetAngleBetweenHex
        /// recovers it from the sign of y.
        /// </summary>
        public static float Angle(Vec2 from, Vec2 to)
        {
            Vec2 from_norm = from.Normalize();
            Vec2 to_norm = to.Normalize();

            float mul = from_norm.x * to_norm.x + from_norm.y * to_norm.y;
            float resAngle = (float)Math.Acos(mul);

            return (float)(resAngle * 180 / System.Math.PI);
        }

        public static Vec2 operator +(Vec2 a, Vec2 b)
        {
            return new Vec2(a.x + b.x, a.y + b.y);
        }

        public static Vec2 operator -(Vec2 a, Vec2 b)
        {
            return new Vec2(a.x - b.x, a.y - b.y);
        }
    }
}

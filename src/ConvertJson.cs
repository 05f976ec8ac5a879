/*
 * Three JSON models, each with a root holding DataResponse: a list of users with id and names, a
 * list of names with points, or one object holding only an id. FromJson parses a string into its
 * model through Json.NET, so the field names must match the JSON keys.
 */
using Newtonsoft.Json;

// Answers of the ranking server, read with Newtonsoft.Json.
namespace ConvertFileJson
{
    public class User
    {
        public DataResponse[] DataResponse;

        public static User FromJson(string json)
        {
            return JsonConvert.DeserializeObject<User>(json);
        }
    }

    public class DataResponse
    {
        public long Id;
        public string UserName;
        public string FullName;
    }
}

namespace ConvertJsonTopPoint
{
    public class Point
    {
        public DataResponse[] DataResponse;

        public static Point FromJson(string json)
        {
            return JsonConvert.DeserializeObject<Point>(json);
        }
    }

    public class DataResponse
    {
        public string FullName;
        /// <summary>
        /// A double, so fractional ink points survive parsing.
        /// </summary>
        public double Point;
    }
}

namespace ConvertJsonGetId
{
    public class IdUser
    {
        /// <summary>
        /// A single object here, not an array as in the other two models.
        /// </summary>
        public DataResponse DataResponse;

        public static IdUser FromJson(string json)
        {
            return JsonConvert.DeserializeObject<IdUser>(json);
        }
    }

    public class DataResponse
    {
        public long Id;
    }
}

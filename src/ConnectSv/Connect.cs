/*
 * Keeps one shared static SQL Server connection and runs SQL text against it. The results come
 * back as nothing, a single value as a string, the first row, a table or a whole data set. SetSv
 * swaps the server part of the connection string and reopens. OpenConnect or SetSv must run before
 * any Exec method, because they all use the shared connection as it stands. Every Exec method
 * appends the static param text to the SQL first. Exec0 passes errors to the caller, while the
 * others turn any failure into "0" or null.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace ConnectSv
{
    public class Connect
    {
        /// <summary>
        /// Default used until SetSv replaces it; SetSv keeps the user and password part and
        /// rebuilds only what comes before it.
        /// </summary>
        private static string conStr = "Server=tcp:192.168.43.156,1433; Database=ninja0; User ID=player; Password=YOUR_DB_PASSWORD;";
        private static SqlConnection con = null;
        public static string param = " @Id = 0";

        public static void SetSv(string sv)
        {
            // sv must carry the server and database settings; the credentials follow after a
            // separator.
            conStr = sv + "; User ID=player; Password=YOUR_DB_PASSWORD;";
            // Closing first leaves the state Closed, so OpenConnect builds a new connection from
            // the new string instead of keeping the old open one.
            CloseConnect();
            OpenConnect();
        }

        public static void OpenConnect()
        {   
            // An open connection is reused; any state other than Closed, such as Broken, is left
            // as it is.
            if (con == null || con.State == ConnectionState.Closed)
            {
                con = new SqlConnection(conStr);
                con.Open();
            }
        }
        public static void CloseConnect()
        {
            if (con != null)
            {
                if (con.State == ConnectionState.Open)
                {
                    con.Close();
                }
            }
        }
        //No Return
        public static void Exec0(string sql)
        {
            try
            {
                sql = sql + param;
                new SqlCommand(sql, con).ExecuteNonQuery();                                
            }
            catch (Exception)
            {
                throw;
            }
        }
        //Return 1 Value
        public static string Exec1(string sql)
        {
            try
            {
                sql = sql + param;
                // When the query yields no rows, ExecuteScalar gives null, ToString throws, and
                // the method returns "0".
                return new SqlCommand(sql, con).ExecuteScalar().ToString();
            }
            catch (Exception)
            {
                return "0";
            }
        }
        //Return 1 Row
        public static DataRow Exec2(string sql)
        {
            try
            {
                sql = sql + param;
                SqlDataAdapter adapter = new SqlDataAdapter(sql, con);
                DataTable dt = new DataTable();
                adapter.Fill(dt);
                // With no rows, Rows[0] throws, so an empty result returns null.
                return dt.Rows[0];
            }
            catch (Exception)
            {
                return null;
            }
        }
        //Return DataTable
        public static DataTable Exec3(string sql)
        {
            try
            {
                sql = sql + param;
                SqlDataAdapter adapter = new SqlDataAdapter(sql, con);
                DataTable dt = new DataTable();
                adapter.Fill(dt);
                return dt;
            }
            catch (Exception)
            {
                return null;
            }
        }
        //Return DataSet
        public static DataSet Exec4(string sql)
        {
            try
            {
                sql = sql + param;
                SqlDataAdapter adapter = new SqlDataAdapter(sql, con);
                DataSet ds = new DataSet();
                // Each result set of the batch becomes its own table in the DataSet.
                adapter.Fill(ds);
                return ds;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}

/*
 * Mirrors Connect with its own separate static connection and default database, but sends the SQL
 * exactly as given with nothing appended. Its connection is opened, switched and closed
 * independently of Connect's, so both can be in use at once. OpenConnect or SetSv must run before
 * any Exec method. Exec0 rethrows failures, while Exec1 to Exec4 return "0" or null instead.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace ConnectSv
{
    public class Connect0
    {
        /// <summary>
        /// Default until SetSv replaces everything before the credentials.
        /// </summary>
        private static string conStr = "Server=tcp:192.168.43.156,1433; Database=ninja; User ID=player; Password=YOUR_DB_PASSWORD;";
        private static SqlConnection con = null;

        public static void SetSv(string sv)
        {
            conStr = sv + "; User ID=player; Password=YOUR_DB_PASSWORD;";
            // Closing before reopening makes OpenConnect create a connection from the new string.
            CloseConnect();
            OpenConnect();
        }

        public static void OpenConnect()
        {
            // Only a missing or Closed connection is replaced; an open one is kept.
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
                // Only an open connection is closed; the object is kept so OpenConnect can see its
                // Closed state.
                if (con.State == ConnectionState.Open)
                {
                    con.Close();
                }
            }
        }
        //No Return
        public static void Exec0(string sql)
        {
            // Requires OpenConnect or SetSv to have run first; any failure, including a null
            // connection, reaches the caller.
            try
            {                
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
                // A query with no rows makes ExecuteScalar return null, and ToString then throws,
                // giving "0".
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
                SqlDataAdapter adapter = new SqlDataAdapter(sql, con);
                DataTable dt = new DataTable();
                adapter.Fill(dt);
                // An empty result makes Rows[0] throw, which returns null.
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
                SqlDataAdapter adapter = new SqlDataAdapter(sql, con);
                DataTable dt = new DataTable();
                // Gives an empty table, not null, when the query returns no rows.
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
                SqlDataAdapter adapter = new SqlDataAdapter(sql, con);
                DataSet ds = new DataSet();
                // Multiple result sets fill separate tables in order.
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

/*
 * Loads every row of the MySQL table t_landed_property, in id order, into a list of
 * Net_Project_Detail models. GetObjectsList opens a DataAccess_MySql with the ConnectString_API
 * app setting and passes each row to FillDetailWithReader. It calls DisConnect in a finally block.
 */
using System;
using System.Configuration;
using MySql.Data.MySqlClient;
using com.alrato.zalrilor.FrameWork;
using com.alrato.zalrilor.EntityFacade;
using System.Collections.Generic;

namespace com.alrato.zalrilor.QueryFacade
{
    public class Net_Project_DetailDAL
    {
        public Net_Project_Detail FillDetailWithReader(MySqlDataReader reader)
        {
            Net_Project_Detail model = new Net_Project_Detail();
            if (reader["city"] != DBNull.Value) model.city = (string)reader["city"];
            if (reader["code"] != DBNull.Value) model.code = (string)reader["code"];
            // title and addressFull map to the model's name and address. lat and lng are unboxed
            // as string, so those columns must come back as text.
            if (reader["title"] != DBNull.Value) model.name = (string)reader["title"];
            if (reader["addressFull"] != DBNull.Value) model.address = (string)reader["addressFull"];
            if (reader["lat"] != DBNull.Value) model.lat = (string)reader["lat"];
            if (reader["lng"] != DBNull.Value) model.lng = (string)reader["lng"];
            
            return model;
        }
        public List<Net_Project_Detail> GetObjectsList()
        {
            string strSql = "SELECT city,code,title,addressFull,lat,lng FROM t_landed_property order by id";

            MySqlCommand cmd = new MySqlCommand(strSql);

            DataAccess_MySql da = new DataAccess_MySql(ConfigurationManager.AppSettings["ConnectString_API"]);

            List<Net_Project_Detail> list = new List<Net_Project_Detail>();
            try
            {


                MySqlDataReader reader = da.ExecuteReader(cmd);
                while (reader.Read())
                {
                    list.Add(FillDetailWithReader(reader));
                }
            }
            catch (Exception ex)
            {
                string strErr = ex.ToString();
                // throw; rethrows the same exception with its stack trace intact, and the finally
                // block still disconnects.
                throw;
            }
            finally
            {
                da.DisConnect();
            }

            // An empty table yields an empty list, not null.
            return list;
        }
    }
}

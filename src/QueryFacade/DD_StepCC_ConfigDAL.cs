/*
 * Reads and writes rows of the DD_StepCC_Config table through parameterized SqlCommands that the
 * DataAccess helper runs. Insert and Update map every column of a DD_StepCC_Config model to
 * parameters, and Insert also writes the new identity back into model.ID. GetModel and GetDataSet
 * fetch rows by status or by ID. GetModel uses FillDetailWithReader to turn the reader row into a
 * model. GetDataSetByPage returns one page of rows plus the filtered total in a single round trip.
 * Each read method calls da.DisConnect in a finally block, so that step runs even when the query
 * throws.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using com.alrato.zalrilor.FrameWork;
using com.alrato.zalrilor.EntityFacade;

namespace com.alrato.zalrilor.QueryFacade
{
    /// <summary>
    /// DD_StepCC_ConfigDAL
    /// </summary>
    public class DD_StepCC_ConfigDAL
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public DD_StepCC_ConfigDAL()
        { }
        #endregion  成员方法


        #region 插入

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Insert(DD_StepCC_Config model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into DD_StepCC_Config(");
            strSql.Append("CreateTime,StepCount,CCERS,CarbonCurrency,Status)");
            strSql.Append(" values (");
            strSql.Append("@CreateTime,@StepCount,@CCERS,@CarbonCurrency,@Status)");
            // @@IDENTITY gives the last identity value generated in this session. Assigning it to
            // the output parameter @ID lets the caller learn the new key without a second query.
            strSql.Append(";select @ID = @@IDENTITY");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            // @ID is an Output parameter with no value of its own; its Value is only filled once
            // the command has run.
            cmd.Parameters.Add("@ID", SqlDbType.Int);
            cmd.Parameters["@ID"].Direction = ParameterDirection.Output;
            cmd.Parameters.Add("@CreateTime", SqlDbType.DateTime);
            cmd.Parameters["@CreateTime"].Value = model.CreateTime;
            cmd.Parameters.Add("@StepCount", SqlDbType.Int, 4);
            cmd.Parameters["@StepCount"].Value = model.StepCount;
            cmd.Parameters.Add("@CCERS", SqlDbType.Decimal, 9);
            cmd.Parameters["@CCERS"].Value = model.CCERS;
            cmd.Parameters.Add("@CarbonCurrency", SqlDbType.Decimal, 9);
            cmd.Parameters["@CarbonCurrency"].Value = model.CarbonCurrency;
            cmd.Parameters.Add("@Status", SqlDbType.Int, 4);
            cmd.Parameters["@Status"].Value = model.Status;

            DataAccess da = new DataAccess();

            int r = da.ExecuteNonQuery(cmd);
            // This is read after execution, because only then does the output parameter hold the
            // batch's value. The model is changed in place, so the caller's object carries the new
            // ID.
            model.ID = (int)cmd.Parameters["@ID"].Value;

            // True means the insert reported at least one affected row.
            if (r > 0)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        #endregion  成员方法

        #region 更新
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(DD_StepCC_Config model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update DD_StepCC_Config set ");
            strSql.Append("CreateTime=@CreateTime,");
            strSql.Append("StepCount=@StepCount,");
            strSql.Append("CCERS=@CCERS,");
            strSql.Append("CarbonCurrency=@CarbonCurrency,");
            strSql.Append("Status=@Status");
            // The row is chosen by model.ID, so the model must carry an existing ID, such as one
            // set by Insert or FillDetailWithReader. With an unknown ID no row matches and the
            // method returns false.
            strSql.Append(" where ID=@ID");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@CreateTime", SqlDbType.DateTime);
            cmd.Parameters["@CreateTime"].Value = model.CreateTime;
            cmd.Parameters.Add("@StepCount", SqlDbType.Int, 4);
            cmd.Parameters["@StepCount"].Value = model.StepCount;
            cmd.Parameters.Add("@CCERS", SqlDbType.Decimal, 9);
            cmd.Parameters["@CCERS"].Value = model.CCERS;
            cmd.Parameters.Add("@CarbonCurrency", SqlDbType.Decimal, 9);
            cmd.Parameters["@CarbonCurrency"].Value = model.CarbonCurrency;
            cmd.Parameters.Add("@Status", SqlDbType.Int, 4);
            cmd.Parameters["@Status"].Value = model.Status;
            cmd.Parameters.Add("@ID", SqlDbType.Int, 4);
            cmd.Parameters["@ID"].Value = model.ID;

            DataAccess da = new DataAccess();
            int r = da.ExecuteNonQuery(cmd);
            if (r > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion 更新

        #region 根据状态 查询
        /// <summary>
        /// 根据状态得到一个对象实体
        /// </summary>
        public DD_StepCC_Config GetModel(EnumCommonStatus status)
        {
            StringBuilder strSql = new StringBuilder();
            // TOP 1 has no ORDER BY, so when several rows share the status the query does not fix
            // which one comes back.
            strSql.Append("select  top 1 * from DD_StepCC_Config ");
            strSql.Append(" where Status=@Status");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@Status", SqlDbType.Int);
            cmd.Parameters["@Status"].Value = status;

            DataAccess da = new DataAccess();

            try
            {
                SqlDataReader reader = da.ExecuteReader(cmd);
                if (reader.Read())
                {
                    // Returning inside try still runs the finally, so DisConnect follows the
                    // mapping of the row.
                    return FillDetailWithReader(reader);
                }
            }
            finally
            {
                da.DisConnect();
            }
            // Reached when no row has the status, so callers must handle null.
            return null;
        }
        /// <summary>
        /// Copies each non-NULL column into a new model, and a NULL column leaves that property at
        /// its default. The casts expect ID, StepCount and Status as int, CCERS and CarbonCurrency
        /// as decimal, and CreateTime as datetime. The reader must already be positioned on a row.
        /// </summary>
        public DD_StepCC_Config FillDetailWithReader(SqlDataReader reader)
        {
            DD_StepCC_Config model = new DD_StepCC_Config();
            if (reader["ID"] != DBNull.Value) model.ID = (int)reader["ID"];
            if (reader["CreateTime"] != DBNull.Value) model.CreateTime = (DateTime)reader["CreateTime"];
            if (reader["StepCount"] != DBNull.Value) model.StepCount = (int)reader["StepCount"];
            if (reader["CCERS"] != DBNull.Value) model.CCERS = (decimal)reader["CCERS"];
            if (reader["CarbonCurrency"] != DBNull.Value) model.CarbonCurrency = (decimal)reader["CarbonCurrency"];
            if (reader["Status"] != DBNull.Value) model.Status = (EnumCommonStatus)reader["Status"];

            return model;
        }
        #endregion 
        #region 根据ID列表查询
        /// <summary>
        /// 根据ID得到数据集
        /// </summary>
        public DataSet GetDataSet(int ID)
        {
            StringBuilder strSql = new StringBuilder();
            // Unlike GetModel, this returns a DataSet. Its first table holds the matching row, or
            // no rows if the ID does not exist.
            strSql.Append("select ID,CreateTime,StepCount,CCERS,CarbonCurrency,Status from DD_StepCC_Config ");
            strSql.Append(" where ID=@ID");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@ID", SqlDbType.Int);
            cmd.Parameters["@ID"].Value = ID;

            DataAccess da = new DataAccess();
            DataSet ds = new DataSet();
            try
            {
                da.FillDataSet(cmd, ds);
            }
            finally
            {
                da.DisConnect();
            }
            return ds;
        }
        #endregion 根据ID列表查询

        #region 分页 查询
        /// <summary>
        /// 列表信息
        /// </summary>
        public DataSet GetDataSetByPage(int pageIndex, int pageSize, string ordercol, string ordertype, string strCondition, string strAddField, out int recordcount)
        {
            // pageIndex is zero-based and both bounds are inclusive row numbers. For example,
            // pageIndex 2 with pageSize 10 gives min 21 and max 30, the third page of ten.
            int min = (pageIndex * pageSize) + 1;
            int max = (pageIndex * pageSize) + pageSize;
            recordcount = 0;
            StringBuilder sql = new StringBuilder();
            // ordercol, ordertype, strCondition and strAddField go into the SQL text as given.
            // strCondition follows WHERE 1 = 1, so it must be empty or start with a connective
            // such as AND. strAddField sits before row_number(), so a non-empty value must end
            // with a comma.
            sql.AppendFormat(@"select * from (SELECT *, {3} row_number() over(order by {0} {1}) as rowno FROM DD_StepCC_Config WHERE 1 = 1 {2}) aa where rowno between @Min and @Max;", ordercol, ordertype, strCondition, strAddField);
            // The same strCondition feeds the count query, so the total matches the filtered rows
            // rather than the whole table.
            sql.AppendFormat("select count(0) FROM DD_StepCC_Config WHERE 1 = 1 {0}", strCondition);
            SqlCommand cmd = new SqlCommand(sql.ToString());
            cmd.Parameters.Add("@Min", SqlDbType.Int);
            cmd.Parameters["@Min"].Value = min;
            cmd.Parameters.Add("@Max", SqlDbType.Int);
            cmd.Parameters["@Max"].Value = max;
            DataAccess da = new DataAccess();
            DataSet ds = new DataSet();
            try
            {
                da.FillDataSet(cmd, ds);
                // The batch yields two tables: Tables[0] holds the page with its extra rowno
                // column, and Tables[1] holds the single count row. If the count text does not
                // parse, recordcount stays 0.
                int.TryParse(ds.Tables[1].Rows[0][0].ToString(), out recordcount);
            }
            finally
            {
                da.DisConnect();
            }


            return ds;
        }
        #endregion
    }
}

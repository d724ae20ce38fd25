/*
 * Reads and writes rows of the Net_APP_Config table in SQL Server, with a new DataAccess for each
 * call and every value bound as a typed SqlCommand parameter. Insert and Update copy the six key
 * columns from a Net_APP_Config model, and UpdateStatus changes the Status column of one row.
 * GetModel runs a reader and passes its current row to FillDetailWithReader. GetDataSet and
 * GetDataSetByPage return DataSets. The reading methods call DisConnect in a finally block, on
 * both the return path and the exception path.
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
	/// 数据访问类:Net_APP_ConfigDAL
	/// </summary>
	public class Net_APP_ConfigDAL
	{
		public Net_APP_ConfigDAL()
		{}
		#region  BasicMethod

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Insert(Net_APP_Config model)
		{
			// The trailing select stores @@IDENTITY, the last identity value produced on the
			// connection, in the output parameter @ID. This brings the new key back in the same
			// batch, with no second query.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into Net_APP_Config(");
			strSql.Append("WechatAppId,UmKeyAndroid,UmKeyIos,QQAppKey,QQAppId,WechatAppSecret)");
			strSql.Append(" values (");
			strSql.Append("@WechatAppId,@UmKeyAndroid,@UmKeyIos,@QQAppKey,@QQAppId,@WechatAppSecret)");
			strSql.Append(";select @ID = @@IDENTITY");
			SqlCommand cmd=new SqlCommand(strSql.ToString());
			// SqlClient matches parameters by name, so the order they are added in need not follow
			// the column list in the statement.
			cmd.Parameters.Add("@ID", SqlDbType.Int);
			cmd.Parameters["@ID"].Direction = ParameterDirection.Output;
			cmd.Parameters.Add("@WechatAppId", SqlDbType.VarChar,100);
			cmd.Parameters["@WechatAppId"].Value = model.WechatAppId;
			cmd.Parameters.Add("@UmKeyAndroid", SqlDbType.VarChar,100);
			cmd.Parameters["@UmKeyAndroid"].Value = model.UmKeyAndroid;
			cmd.Parameters.Add("@UmKeyIos", SqlDbType.VarChar,100);
			cmd.Parameters["@UmKeyIos"].Value = model.UmKeyIos;
			cmd.Parameters.Add("@QQAppKey", SqlDbType.VarChar,100);
			cmd.Parameters["@QQAppKey"].Value = model.QQAppKey;
			cmd.Parameters.Add("@QQAppId", SqlDbType.VarChar,100);
			cmd.Parameters["@QQAppId"].Value = model.QQAppId;
			cmd.Parameters.Add("@WechatAppSecret", SqlDbType.VarChar,100);
			cmd.Parameters["@WechatAppSecret"].Value = model.WechatAppSecret;
			DataAccess da=new DataAccess();
			int rows=da.ExecuteNonQuery(cmd);
			// The model's ID is set from @ID before the row count is tested, so the caller's model
			// carries the value whichever result the method returns.
			model.ID=(int)cmd.Parameters["@ID"].Value;
			if (rows > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(Net_APP_Config model)
		{
			// Overwrites all six key columns of the row whose ID equals model.ID. Status is not in
			// the SET list and is changed only through UpdateStatus.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update Net_APP_Config set ");
			strSql.Append("WechatAppId=@WechatAppId,");
			strSql.Append("WechatAppSecret=@WechatAppSecret,");
			strSql.Append("UmKeyAndroid=@UmKeyAndroid,");
			strSql.Append("UmKeyIos=@UmKeyIos,");
			strSql.Append("QQAppKey=@QQAppKey,");
			strSql.Append("QQAppId=@QQAppId");
			strSql.Append(" where ID=@ID");
			SqlCommand cmd=new SqlCommand(strSql.ToString());
			cmd.Parameters.Add("@WechatAppId", SqlDbType.VarChar,100);
			cmd.Parameters["@WechatAppId"].Value = model.WechatAppId;
			cmd.Parameters.Add("@UmKeyAndroid", SqlDbType.VarChar,100);
			cmd.Parameters["@UmKeyAndroid"].Value = model.UmKeyAndroid;
			cmd.Parameters.Add("@UmKeyIos", SqlDbType.VarChar,100);
			cmd.Parameters["@UmKeyIos"].Value = model.UmKeyIos;
			cmd.Parameters.Add("@QQAppKey", SqlDbType.VarChar,100);
			cmd.Parameters["@QQAppKey"].Value = model.QQAppKey;
			cmd.Parameters.Add("@QQAppId", SqlDbType.VarChar,100);
			cmd.Parameters["@QQAppId"].Value = model.QQAppId;
			cmd.Parameters.Add("@WechatAppSecret", SqlDbType.VarChar,100);
			cmd.Parameters["@WechatAppSecret"].Value = model.WechatAppSecret;
			cmd.Parameters.Add("@ID", SqlDbType.Int,4);
			cmd.Parameters["@ID"].Value = model.ID;

			DataAccess da=new DataAccess();
			int rows=da.ExecuteNonQuery(cmd);
			if (rows > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

        /// <summary>
        /// Writes the Status column of the row with this id and leaves the key columns as they are.
        /// The enum value is bound as a TinyInt parameter. Returns true when ExecuteNonQuery
        /// reports a count above zero.
        /// </summary>
        public bool UpdateStatus(int id,EnumCommonStatus status) 
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" update Net_APP_Config set ");
            strSql.Append(" Status=@Status");
            strSql.Append(" where ID=@ID");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@Status", SqlDbType.TinyInt, 1);
            cmd.Parameters["@Status"].Value = status;
            cmd.Parameters.Add("@ID", SqlDbType.Int, 4);
            cmd.Parameters["@ID"].Value = id;

            DataAccess da = new DataAccess();
            int rows = da.ExecuteNonQuery(cmd);
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public Net_APP_Config GetModel(int ID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  top 1 * from Net_APP_Config ");
			strSql.Append(" where ID=@ID");
			SqlCommand cmd=new SqlCommand(strSql.ToString());
			cmd.Parameters.Add("@ID", SqlDbType.Int);
			cmd.Parameters["@ID"].Value = ID;

            DataAccess da = new DataAccess();
            try
            {
                // FillDetailWithReader runs while the return value is evaluated inside the try, so
                // the row is copied out before the finally block calls DisConnect. An ID with no
                // row falls through to the null return.
                SqlDataReader reader = da.ExecuteReader(cmd);
                if (reader.Read())
                {
                    return FillDetailWithReader(reader);
                }
            }
            finally
            {
                da.DisConnect();
            }

			return null;
		}

        /// <summary>
        /// Returns the first row of the table whatever its ID, or null when the table is empty. The
        /// query has no ORDER BY, so which row SQL Server returns first is not fixed once the table
        /// holds more than one.
        /// </summary>
        public Net_APP_Config GetModel()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  top 1 * from Net_APP_Config ");
            SqlCommand cmd = new SqlCommand(strSql.ToString());

            DataAccess da = new DataAccess();
            try
            {
                SqlDataReader reader = da.ExecuteReader(cmd);
                if (reader.Read())
                {
                    return FillDetailWithReader(reader);
                }
            }
            finally
            {
                da.DisConnect();
            }

            return null;
        }

		/// <summary>
		/// 填充数据对象
		/// </summary>
		public Net_APP_Config FillDetailWithReader(SqlDataReader reader)
		{
			// Starts from a new model and copies each column only when it is not DBNull, so a null
			// column leaves that property at its default. The casts unbox directly, so ID must
			// come back as int and the other columns as string. The reader must already be
			// positioned on a row by Read.
			Net_APP_Config model=new Net_APP_Config();
			if(reader["ID"]!=DBNull.Value)
				model.ID=(int)reader["ID"];
			if(reader["WechatAppId"]!=DBNull.Value)
				model.WechatAppId=(string)reader["WechatAppId"];
			if(reader["WechatAppSecret"]!=DBNull.Value)
				model.WechatAppSecret=(string)reader["WechatAppSecret"];
			if(reader["UmKeyAndroid"]!=DBNull.Value)
				model.UmKeyAndroid=(string)reader["UmKeyAndroid"];
			if(reader["UmKeyIos"]!=DBNull.Value)
				model.UmKeyIos=(string)reader["UmKeyIos"];
			if(reader["QQAppKey"]!=DBNull.Value)
				model.QQAppKey=(string)reader["QQAppKey"];
			if(reader["QQAppId"]!=DBNull.Value)
				model.QQAppId=(string)reader["QQAppId"];
			return model;
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetDataSet(int ID)
		{
			// Uses the same filter as GetModel(int), but DataAccess fills the matching rows into a
			// DataSet instead of building a model.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select * from Net_APP_Config ");
			strSql.Append(" where ID=@ID");
			SqlCommand cmd=new SqlCommand(strSql.ToString());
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

		/// <summary>
		/// 分页获取数据
		/// </summary>
		public DataSet GetDataSetByPage(int pageIndex,int pageSize,string ordercol,string ordertype,string strCondition,string strAddField, out int recordcount)
		{
            // pageIndex is zero-based. For example, pageIndex 2 with pageSize 10 gives Min = 21
            // and Max = 30, which selects the rows that row_number numbers 21 through 30.
            int Min = pageIndex * pageSize + 1;
            int Max = pageIndex * pageSize + pageSize;
            recordcount = 0;
			StringBuilder strSql=new StringBuilder();
			// ordercol and ordertype become the OVER clause, and strCondition follows WHERE 1 = 1,
			// so it must begin with AND. strAddField comes before row_number, so a non-empty value
			// needs its own trailing comma. These strings enter the SQL text as given; only Min
			// and Max are bound.
			strSql.AppendFormat("select * from (SELECT *, {3} row_number() over(order by {0} {1}) as rowno FROM Net_APP_Config WHERE 1 = 1 {2}) aa where rowno between @Min and @Max;", ordercol, ordertype, strCondition, strAddField);
            // The second statement counts every row that meets the same condition, ignoring
            // paging, so the batch returns two result sets.
            strSql.AppendFormat("select count(0) FROM Net_APP_Config WHERE 1 = 1 {0}", strCondition);
			SqlCommand cmd=new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@Min", SqlDbType.Int);
            cmd.Parameters["@Min"].Value = Min;
            cmd.Parameters.Add("@Max", SqlDbType.Int);
            cmd.Parameters["@Max"].Value = Max;

            DataAccess da = new DataAccess();
            DataSet ds = new DataSet();
            try
            {
                da.FillDataSet(cmd, ds);
                // Tables[0] holds the page rows plus the rowno column, and Tables[1] holds the
                // single count. If the count text does not parse as an int, TryParse sets
                // recordcount to 0.
                int.TryParse(ds.Tables[1].Rows[0][0].ToString(), out recordcount);

            }
            finally
            {
                da.DisConnect();
            }

            return ds;
		}

		#endregion  BasicMethod
			
	}
}

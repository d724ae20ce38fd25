/*
 * Stores and queries app version records in the Net_APP_Version table: insert, full update,
 * status-only update, lookup by ID or by the newest higher version, and DataSet reads including a
 * paged one. Each method builds a SqlCommand, runs it on a new DataAccess instance, and maps the
 * first row of a reader lookup through FillDetailWithReader before disconnecting in a finally
 * block. FillDetailWithReader uses direct casts, so the table's column types must match the
 * entity's property types exactly.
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
	/// 数据访问类:Net_APP_VersionDAL
	/// </summary>
	public class Net_APP_VersionDAL
	{
		/// <summary>
		/// The class keeps no state, so its methods can be called on any instance in any order.
		/// </summary>
		public Net_APP_VersionDAL()
		{}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Insert(Net_APP_Version model)
		{
			StringBuilder strSql=new StringBuilder();
            strSql.Append("insert into Net_APP_Version(");
            strSql.Append("AppCode,VersionApp,CreateTime,AndriodUrl,IosUrl,UpgradeSelect,UpgradeContent,Status,ChannelNumber,APPType)");
			strSql.Append(" values (");
			strSql.Append("@AppCode,@VersionApp,@CreateTime,@AndriodUrl,@IosUrl,@UpgradeSelect,@UpgradeContent,@Status,@ChannelNumber,@APPType)");
			// The second statement of the batch copies the new identity value into the @ID output
			// parameter.
			strSql.Append(";select @ID = @@IDENTITY");
			SqlCommand command = new SqlCommand(strSql.ToString());
			// Output parameter with no value set; it holds a value only after the batch has run.
			command.Parameters.Add("@ID", SqlDbType.Int);
			command.Parameters["@ID"].Direction = ParameterDirection.Output;
            command.Parameters.Add("@AppCode", SqlDbType.VarChar, 50);
            command.Parameters["@AppCode"].Value = model.AppCode;
            command.Parameters.Add("@VersionApp", SqlDbType.Int, 4);
            command.Parameters["@VersionApp"].Value = model.VersionApp;
            command.Parameters.Add("@CreateTime", SqlDbType.DateTime);
            command.Parameters["@CreateTime"].Value = model.CreateTime;
            command.Parameters.Add("@AndriodUrl", SqlDbType.VarChar, 1000);
            command.Parameters["@AndriodUrl"].Value = model.AndriodUrl;
            command.Parameters.Add("@IosUrl", SqlDbType.VarChar, 1000);
            command.Parameters["@IosUrl"].Value = model.IosUrl;
            command.Parameters.Add("@UpgradeSelect", SqlDbType.Int, 4);
            command.Parameters["@UpgradeSelect"].Value = model.UpgradeSelect;
            command.Parameters.Add("@UpgradeContent", SqlDbType.VarChar, 2000);
            command.Parameters["@UpgradeContent"].Value = model.UpgradeContent;
            command.Parameters.Add("@Status", SqlDbType.Int, 4);
            command.Parameters["@Status"].Value = model.Status;
            command.Parameters.Add("@ChannelNumber", SqlDbType.VarChar, 100);
            command.Parameters["@ChannelNumber"].Value = model.ChannelNumber;
            command.Parameters.Add("@APPType", SqlDbType.Int, 4);
            command.Parameters["@APPType"].Value = model.APPType;
            DataAccess dataAccess = new DataAccess();
            int result = dataAccess.ExecuteNonQuery(command);
			
			// Assigns the identity onto the caller's model after execution; the unboxing cast to
			// int throws if @ID came back as DBNull.
			model.ID = (int)command.Parameters["@ID"].Value;

			// Rows affected above zero means the insert happened.
			if (result > 0)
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
		public bool Update(Net_APP_Version model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update Net_APP_Version set ");
			strSql.Append("AppCode=@AppCode,");
			strSql.Append("VersionApp=@VersionApp,");
			strSql.Append("AndriodUrl=@AndriodUrl,");
			strSql.Append("IosUrl=@IosUrl,");
			strSql.Append("UpgradeSelect=@UpgradeSelect,");
			strSql.Append("UpgradeContent=@UpgradeContent,");
			strSql.Append("ChannelNumber=@ChannelNumber,");
			strSql.Append("APPType=@APPType,");
			// CreateTime is not in the SET list, so the creation time stored by Insert survives
			// every update.
			strSql.Append("Status=@Status");
			// Rows are matched by ID, so the model must carry the ID set by Insert or read by
			// GetModel; an unknown ID affects no rows and returns false.
			strSql.Append(" where ID=@ID");
            SqlCommand command = new SqlCommand(strSql.ToString());
            command.Parameters.Add("@AppCode", SqlDbType.VarChar, 50);
            command.Parameters["@AppCode"].Value = model.AppCode;
            command.Parameters.Add("@VersionApp", SqlDbType.Int, 4);
            command.Parameters["@VersionApp"].Value = model.VersionApp;
            command.Parameters.Add("@AndriodUrl", SqlDbType.VarChar, 1000);
            command.Parameters["@AndriodUrl"].Value = model.AndriodUrl;
            command.Parameters.Add("@IosUrl", SqlDbType.VarChar, 1000);
            command.Parameters["@IosUrl"].Value = model.IosUrl;
            command.Parameters.Add("@UpgradeSelect", SqlDbType.Int, 4);
            command.Parameters["@UpgradeSelect"].Value = model.UpgradeSelect;
            command.Parameters.Add("@UpgradeContent", SqlDbType.VarChar, 2000);
            command.Parameters["@UpgradeContent"].Value = model.UpgradeContent;
            command.Parameters.Add("@ChannelNumber", SqlDbType.VarChar, 100);
            command.Parameters["@ChannelNumber"].Value = model.ChannelNumber;
            command.Parameters.Add("@Status", SqlDbType.Int, 4);
            command.Parameters["@Status"].Value = model.Status;
            command.Parameters.Add("@APPType", SqlDbType.Int, 4);
            command.Parameters["@APPType"].Value = model.APPType;
            // @ID is added last, but SqlClient binds parameters by name, not by position.
            command.Parameters.Add("@ID", SqlDbType.Int, 4);
            command.Parameters["@ID"].Value = model.ID;
            DataAccess dataAccess = new DataAccess();
            int result = dataAccess.ExecuteNonQuery(command);
			if (result > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

        /// <summary>
		/// 更新状态
		/// </summary>
		public bool UpdateStatus(int id, EnumCommonStatus status)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append(" update Net_APP_Version set ");
            // Only the Status column changes; every other column keeps its stored value.
            strSql.Append(" Status=@Status");
			strSql.Append(" where ID=@ID");
            SqlCommand command = new SqlCommand(strSql.ToString());
            command.Parameters.Add("@Status", SqlDbType.TinyInt, 1);
            command.Parameters["@Status"].Value = status;
            command.Parameters.Add("@ID", SqlDbType.Int, 4);
            command.Parameters["@ID"].Value = id;
            DataAccess dataAccess = new DataAccess();
            int result = dataAccess.ExecuteNonQuery(command);
			// False when no row has the given id.
			if (result > 0)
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
		public Net_APP_Version GetModel(int ID)
		{
			
			StringBuilder strSql=new StringBuilder();
			// top 1 caps the result at a single row.
			strSql.Append("select  top 1 * from Net_APP_Version ");
			strSql.Append(" where ID=@ID");
            SqlCommand command = new SqlCommand(strSql.ToString());
            command.Parameters.Add("@ID", SqlDbType.Int);
            command.Parameters["@ID"].Value = ID;
            DataAccess dataAccess = new DataAccess();
            try
            {
				SqlDataReader reader = dataAccess.ExecuteReader(command);
				// With no matching ID the Read fails and the method returns null after
				// disconnecting.
				if (reader.Read())
				{
                    return FillDetailWithReader(reader);

				}
			}
			finally
			{
                dataAccess.DisConnect();

			}

			return null;
		}

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public Net_APP_Version GetModelByAppCode(string appCode, int versionApp, EnumCommonStatus status,int APPType)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  top 1 * from Net_APP_Version ");
            // Looks for a newer version. Among rows with the same AppCode, Status and APPType it
            // keeps only versions strictly greater than the caller's, with the highest first. For
            // example, with stored versions 3, 5 and 8 and versionApp 5, only 8 qualifies and is
            // returned. With versionApp 8 nothing is newer, and the method returns null.
            strSql.Append(" where AppCode=@AppCode and VersionApp>@VersionApp and Status = @Status and APPType=@APPType order by VersionApp desc");
            SqlCommand command = new SqlCommand(strSql.ToString());
            command.Parameters.Add("@AppCode", SqlDbType.VarChar, 50);
            command.Parameters["@AppCode"].Value = appCode;
            command.Parameters.Add("@VersionApp", SqlDbType.Int, 4);
            command.Parameters["@VersionApp"].Value = versionApp;
            command.Parameters.Add("@Status", SqlDbType.Int, 4);
            command.Parameters["@Status"].Value = status;
            command.Parameters.Add("@APPType", SqlDbType.Int, 4);
            command.Parameters["@APPType"].Value = APPType;
            DataAccess dataAccess = new DataAccess();
            try
            {
                SqlDataReader reader = dataAccess.ExecuteReader(command);
                if (reader.Read())
                {
                    return FillDetailWithReader(reader);

                }
            }
            finally
            {
                dataAccess.DisConnect();

            }

            return null;
        }

        /// <summary>
		/// 对象填充
		/// </summary>
		public Net_APP_Version FillDetailWithReader(SqlDataReader reader)
		{
			Net_APP_Version model=new Net_APP_Version();
            // Direct casts instead of parsing: ID, VersionApp and APPType must arrive as int, the
            // text columns as string and CreateTime as DateTime, or the cast throws
            // InvalidCastException.
            if (reader["ID"] != DBNull.Value)
                model.ID = (int)reader["ID"];
            if (reader["AppCode"] != DBNull.Value)
                model.AppCode = (string)reader["AppCode"];
			if ( reader["VersionApp"]!=DBNull.Value )
                model.VersionApp = (int)reader["VersionApp"];
            if (reader["CreateTime"] != DBNull.Value)
                model.CreateTime = (DateTime)reader["CreateTime"];
            if (reader["AndriodUrl"] != DBNull.Value)
                model.AndriodUrl = (string)reader["AndriodUrl"];
            if (reader["IosUrl"] != DBNull.Value)
                model.IosUrl = (string)reader["IosUrl"];
            if (reader["UpgradeSelect"] != DBNull.Value)
                model.UpgradeSelect = (Net_APP_Version.EnumUpgradeSelect)reader["UpgradeSelect"];
            if (reader["UpgradeContent"] != DBNull.Value)
                model.UpgradeContent = (string)reader["UpgradeContent"];
            if (reader["ChannelNumber"] != DBNull.Value)
                model.ChannelNumber = (string)reader["ChannelNumber"];
            if (reader["Status"] != DBNull.Value)
                model.Status = (EnumCommonStatus)reader["Status"];
            if (reader["APPType"] != DBNull.Value)
                model.APPType = (int)reader["APPType"];
			// Properties whose columns were NULL keep the entity's default values.
			return model;
		}
		
		#region  方法

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetDataSet(int ID)
		{
			// Returns the matching row inside a DataSet rather than as an entity.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select * from Net_APP_Version ");
			strSql.Append(" where ID=@ID");
            SqlCommand command = new SqlCommand(strSql.ToString());
            command.Parameters.Add("@ID", SqlDbType.Int);
            command.Parameters["@ID"].Value = ID;
            DataAccess dataAccess = new DataAccess();
            DataSet dataSet = new DataSet();
            try
            {
                // Filling happens inside the try so the finally releases the connection even if
                // the query throws.
                dataAccess.FillDataSet(command, dataSet);
			}
			finally
			{
                dataAccess.DisConnect();
			}
			return dataSet;
		}
		/// <summary>
		/// 获得前几行数据
		/// </summary>
		public DataSet GetDataSetByPage(int pageIndex, int pageSize, string ordercol, string ordertype, string strCondition, string strAddField, out int recordcount)
		{
			// pageIndex is zero-based and rowno starts at 1, with both bounds inclusive; for
			// example pageIndex 2 with pageSize 10 gives min 21 and max 30.
			int min = pageIndex * pageSize + 1;
			int max = pageIndex * pageSize + pageSize;
			recordcount = 0;
			StringBuilder strSql=new StringBuilder();
			// The placeholders are filled by argument position: {0} is the order column, {1} the
			// direction, {2} extra WHERE text that follows "1 = 1" and so must start with "and",
			// and {3} extra select fields that must end with a comma because row_number follows
			// directly. Empty strings for {2} and {3} leave the plain query.
			strSql.AppendFormat("select * from (SELECT *, {3} row_number() over(order by {0} {1}) as rowno FROM Net_APP_Version WHERE 1 = 1 {2}) aa where rowno between @Min and @Max;",ordercol,ordertype,strCondition,strAddField);
			// The second statement counts every row matching the same condition, ignoring the page
			// window, so recordcount is the total across all pages.
			strSql.AppendFormat("select count(0) FROM Net_APP_Version WHERE 1 = 1 {0}", strCondition);
			SqlCommand command = new SqlCommand(strSql.ToString());
            command.Parameters.Add("@Min", SqlDbType.Int);
            command.Parameters["@Min"].Value = min;
            command.Parameters.Add("@Max", SqlDbType.Int);
            command.Parameters["@Max"].Value = max;
            DataAccess dataAccess = new DataAccess();
			DataSet dataSet = new DataSet();
			try
			{
				dataAccess.FillDataSet(command, dataSet);
				// The count is in the second table of the DataSet; if the text does not parse,
				// TryParse leaves recordcount at 0.
				int.TryParse(dataSet.Tables[1].Rows[0][0].ToString(), out recordcount);
			}
			finally
			{
                dataAccess.DisConnect();
			}
			// The DataSet still holds both tables: the page rows, each with an extra rowno column,
			// in Tables[0], and the count in Tables[1].
			return dataSet;
		}

		#endregion
	}
}

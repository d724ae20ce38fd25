/*
 * Reads and writes rows of the Net_APP_Start table in SQL Server, with a new DataAccess for each
 * call and every value bound as a typed SqlCommand parameter. Insert writes all seventeen data
 * columns and returns the new identity through the model. Update rewrites the content and
 * time-window columns, and UpdateStatus changes Status alone. GetModel and GetModelByStatus each
 * turn one row into a model through FillDetailWithReader; GetModelByStatus only matches rows whose
 * StartTime to EndTime window contains the current server time. GetDataSet and GetDataSetByPage
 * return DataSets, and the reading methods call DisConnect in a finally block.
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
	/// 数据访问类:Net_APP_StartDAL
	/// </summary>
	public class Net_APP_StartDAL
	{
		public Net_APP_StartDAL()
		{}
		#region  BasicMethod

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Insert(Net_APP_Start model)
		{
			// The batch inserts the row, then stores @@IDENTITY, the last identity value produced
			// on the connection, in the output parameter @ID. That value is read back into
			// model.ID after execution.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into Net_APP_Start(");
			strSql.Append("FirstUrl,IsShowAd,PicUrl,YnCountdown,ButtonBackground,ButtonPic,YnJumpButton,ShowMoreLinkvalue,ButtonType,ResidenceTime,ButtonText,ButtonColor,BootView,CreateTime,Status,StartTime,EndTime)");
			strSql.Append(" values (");
			strSql.Append("@FirstUrl,@IsShowAd,@PicUrl,@YnCountdown,@ButtonBackground,@ButtonPic,@YnJumpButton,@ShowMoreLinkvalue,@ButtonType,@ResidenceTime,@ButtonText,@ButtonColor,@BootView,@CreateTime,@Status,@StartTime,@EndTime)");
			strSql.Append(";select @ID = @@IDENTITY");
			SqlCommand cmd=new SqlCommand(strSql.ToString());
			cmd.Parameters.Add("@ID", SqlDbType.Int);
			cmd.Parameters["@ID"].Direction = ParameterDirection.Output;
			cmd.Parameters.Add("@FirstUrl", SqlDbType.VarChar,1000);
			cmd.Parameters["@FirstUrl"].Value = model.FirstUrl;
			cmd.Parameters.Add("@IsShowAd", SqlDbType.Int,4);
			cmd.Parameters["@IsShowAd"].Value = model.IsShowAd;
			cmd.Parameters.Add("@PicUrl", SqlDbType.VarChar,1000);
			cmd.Parameters["@PicUrl"].Value = model.PicUrl;
			// YnCountdown, YnJumpButton and ButtonType are BigInt, which matches the long casts in
			// FillDetailWithReader. For fixed-length types like this, SqlClient ignores the size
			// argument.
			cmd.Parameters.Add("@YnCountdown", SqlDbType.BigInt,100);
			cmd.Parameters["@YnCountdown"].Value = model.YnCountdown;
			cmd.Parameters.Add("@ButtonBackground", SqlDbType.VarChar,100);
			cmd.Parameters["@ButtonBackground"].Value = model.ButtonBackground;
			cmd.Parameters.Add("@ButtonPic", SqlDbType.VarChar,100);
			cmd.Parameters["@ButtonPic"].Value = model.ButtonPic;
			cmd.Parameters.Add("@YnJumpButton", SqlDbType.BigInt,100);
			cmd.Parameters["@YnJumpButton"].Value = model.YnJumpButton;
			cmd.Parameters.Add("@ShowMoreLinkvalue", SqlDbType.VarChar,1000);
			cmd.Parameters["@ShowMoreLinkvalue"].Value = model.ShowMoreLinkvalue;
			cmd.Parameters.Add("@ButtonType", SqlDbType.BigInt,100);
			cmd.Parameters["@ButtonType"].Value = model.ButtonType;
			cmd.Parameters.Add("@ResidenceTime", SqlDbType.Int,4);
			cmd.Parameters["@ResidenceTime"].Value = model.ResidenceTime;
			cmd.Parameters.Add("@ButtonText", SqlDbType.VarChar,100);
			cmd.Parameters["@ButtonText"].Value = model.ButtonText;
			cmd.Parameters.Add("@ButtonColor", SqlDbType.VarChar,100);
			cmd.Parameters["@ButtonColor"].Value = model.ButtonColor;
			// BootView is the one wide column. Its 8000 characters is the largest length SQL
			// Server allows for a VarChar that is not max.
			cmd.Parameters.Add("@BootView", SqlDbType.VarChar,8000);
			cmd.Parameters["@BootView"].Value = model.BootView;
			// CreateTime and Status are written only here. Update leaves both unchanged, and only
			// UpdateStatus changes Status afterwards.
			cmd.Parameters.Add("@CreateTime", SqlDbType.DateTime);
			cmd.Parameters["@CreateTime"].Value = model.CreateTime;
			cmd.Parameters.Add("@Status", SqlDbType.Int,4);
			cmd.Parameters["@Status"].Value = model.Status;
			cmd.Parameters.Add("@StartTime", SqlDbType.DateTime);
			cmd.Parameters["@StartTime"].Value = model.StartTime;
			cmd.Parameters.Add("@EndTime", SqlDbType.DateTime);
			cmd.Parameters["@EndTime"].Value = model.EndTime;
			DataAccess da=new DataAccess();
			int rows=da.ExecuteNonQuery(cmd);
			// The new key goes into the model before the row count is tested, so it is set
			// whichever value the method returns.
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
		public bool Update(Net_APP_Start model)
		{
			// Rewrites the content columns and the StartTime/EndTime window of the row whose ID
			// equals model.ID. CreateTime and Status are not in the SET list, so an edit keeps the
			// original insert time and the current status.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update Net_APP_Start set ");
			strSql.Append("FirstUrl=@FirstUrl,");
			strSql.Append("IsShowAd=@IsShowAd,");
			strSql.Append("PicUrl=@PicUrl,");
			strSql.Append("YnCountdown=@YnCountdown,");
			strSql.Append("ButtonBackground=@ButtonBackground,");
			strSql.Append("ButtonPic=@ButtonPic,");
			strSql.Append("YnJumpButton=@YnJumpButton,");
			strSql.Append("ShowMoreLinkvalue=@ShowMoreLinkvalue,");
			strSql.Append("ButtonType=@ButtonType,");
			strSql.Append("ResidenceTime=@ResidenceTime,");
			strSql.Append("ButtonText=@ButtonText,");
			strSql.Append("ButtonColor=@ButtonColor,");
			strSql.Append("StartTime=@StartTime,");
			strSql.Append("EndTime=@EndTime,");
			strSql.Append("BootView=@BootView");
			strSql.Append(" where ID=@ID");
			SqlCommand cmd=new SqlCommand(strSql.ToString());
			cmd.Parameters.Add("@FirstUrl", SqlDbType.VarChar,1000);
			cmd.Parameters["@FirstUrl"].Value = model.FirstUrl;
			cmd.Parameters.Add("@IsShowAd", SqlDbType.Int,4);
			cmd.Parameters["@IsShowAd"].Value = model.IsShowAd;
			cmd.Parameters.Add("@PicUrl", SqlDbType.VarChar,1000);
			cmd.Parameters["@PicUrl"].Value = model.PicUrl;
			cmd.Parameters.Add("@YnCountdown", SqlDbType.BigInt,100);
			cmd.Parameters["@YnCountdown"].Value = model.YnCountdown;
			cmd.Parameters.Add("@ButtonBackground", SqlDbType.VarChar,100);
			cmd.Parameters["@ButtonBackground"].Value = model.ButtonBackground;
			cmd.Parameters.Add("@ButtonPic", SqlDbType.VarChar,100);
			cmd.Parameters["@ButtonPic"].Value = model.ButtonPic;
			cmd.Parameters.Add("@YnJumpButton", SqlDbType.BigInt,100);
			cmd.Parameters["@YnJumpButton"].Value = model.YnJumpButton;
			cmd.Parameters.Add("@ShowMoreLinkvalue", SqlDbType.VarChar,1000);
			cmd.Parameters["@ShowMoreLinkvalue"].Value = model.ShowMoreLinkvalue;
			cmd.Parameters.Add("@ButtonType", SqlDbType.BigInt,100);
			cmd.Parameters["@ButtonType"].Value = model.ButtonType;
			cmd.Parameters.Add("@ResidenceTime", SqlDbType.Int,4);
			cmd.Parameters["@ResidenceTime"].Value = model.ResidenceTime;
			cmd.Parameters.Add("@ButtonText", SqlDbType.VarChar,100);
			cmd.Parameters["@ButtonText"].Value = model.ButtonText;
			cmd.Parameters.Add("@ButtonColor", SqlDbType.VarChar,100);
			cmd.Parameters["@ButtonColor"].Value = model.ButtonColor;
			cmd.Parameters.Add("@BootView", SqlDbType.VarChar,8000);
			cmd.Parameters["@BootView"].Value = model.BootView;
			cmd.Parameters.Add("@StartTime", SqlDbType.DateTime);
			cmd.Parameters["@StartTime"].Value = model.StartTime;
			cmd.Parameters.Add("@EndTime", SqlDbType.DateTime);
			cmd.Parameters["@EndTime"].Value = model.EndTime;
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
        /// Writes only the Status column of row id. GetModelByStatus filters on this value. Returns
        /// true when ExecuteNonQuery reports a count above zero.
        /// </summary>
        public bool UpdateStatus(int id,EnumCommonStatus status) 
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" update Net_APP_Start set ");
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
		public Net_APP_Start GetModel(int ID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  top 1 * from Net_APP_Start ");
			strSql.Append(" where ID=@ID");
			SqlCommand cmd=new SqlCommand(strSql.ToString());
			cmd.Parameters.Add("@ID", SqlDbType.Int);
			cmd.Parameters["@ID"].Value = ID;

            DataAccess da = new DataAccess();
            try
            {
                // The model is built from the reader inside the try, before the finally block
                // calls DisConnect. An ID with no row falls through to the null return.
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
        /// Returns one row whose Status equals the given value and whose window contains the
        /// server's current time from getdate(). Both bounds are inclusive: with StartTime 09:00
        /// and EndTime 18:00, a call at exactly 18:00 still matches, and a call at 18:01 gets null.
        /// A row with a null StartTime or EndTime never matches, because comparing with NULL is not
        /// true. If several rows qualify, the query has no ORDER BY, so which one comes back is not
        /// fixed.
        /// </summary>
        public Net_APP_Start GetModelByStatus(EnumCommonStatus status)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select  top 1 * from Net_APP_Start ");
            strSql.Append(" where Status = @Status and StartTime<=getdate() and EndTime>=getdate()");
            SqlCommand cmd = new SqlCommand(strSql.ToString());
            cmd.Parameters.Add("@Status", SqlDbType.Int, 4);
            cmd.Parameters["@Status"].Value = status;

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
		public Net_APP_Start FillDetailWithReader(SqlDataReader reader)
		{
			// Each column is copied only when it is not DBNull, so a null column leaves the
			// model's default. The casts unbox directly, so the CLR types must match exactly. ID,
			// IsShowAd and ResidenceTime must be int, and the three BigInt columns long. The time
			// columns must be DateTime, and Status the enum's underlying type, because a boxed
			// value unboxes only to its own type or an enum over that type.
			Net_APP_Start model=new Net_APP_Start();
			if(reader["ID"]!=DBNull.Value)
				model.ID=(int)reader["ID"];
			if(reader["FirstUrl"]!=DBNull.Value)
				model.FirstUrl=(string)reader["FirstUrl"];
			if(reader["IsShowAd"]!=DBNull.Value)
				model.IsShowAd=(int)reader["IsShowAd"];
			if(reader["PicUrl"]!=DBNull.Value)
				model.PicUrl=(string)reader["PicUrl"];
			if(reader["YnCountdown"]!=DBNull.Value)
				model.YnCountdown=(long)reader["YnCountdown"];
			if(reader["ButtonBackground"]!=DBNull.Value)
				model.ButtonBackground=(string)reader["ButtonBackground"];
			if(reader["ButtonPic"]!=DBNull.Value)
				model.ButtonPic=(string)reader["ButtonPic"];
			if(reader["YnJumpButton"]!=DBNull.Value)
				model.YnJumpButton=(long)reader["YnJumpButton"];
			if(reader["ShowMoreLinkvalue"]!=DBNull.Value)
				model.ShowMoreLinkvalue=(string)reader["ShowMoreLinkvalue"];
			if(reader["ButtonType"]!=DBNull.Value)
				model.ButtonType=(long)reader["ButtonType"];
			if(reader["ResidenceTime"]!=DBNull.Value)
				model.ResidenceTime=(int)reader["ResidenceTime"];
			if(reader["ButtonText"]!=DBNull.Value)
				model.ButtonText=(string)reader["ButtonText"];
			if(reader["ButtonColor"]!=DBNull.Value)
				model.ButtonColor=(string)reader["ButtonColor"];
			if(reader["BootView"]!=DBNull.Value)
				model.BootView=(string)reader["BootView"];
			if(reader["CreateTime"]!=DBNull.Value)
				model.CreateTime=(DateTime)reader["CreateTime"];
			if(reader["Status"]!=DBNull.Value)
				model.Status=(EnumCommonStatus)reader["Status"];
			if(reader["StartTime"]!=DBNull.Value)
				model.StartTime=(DateTime)reader["StartTime"];
			if(reader["EndTime"]!=DBNull.Value)
				model.EndTime=(DateTime)reader["EndTime"];
			return model;
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetDataSet(int ID)
		{
			// Returns the rows with this ID as a DataSet instead of a model. DataAccess fills it,
			// and the finally block disconnects.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select * from Net_APP_Start ");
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
            // Paging is zero-based. pageIndex 0 with pageSize 20 gives rows 1 to 20, and pageIndex
            // 3 gives Min 61 and Max 80.
            int Min = pageIndex * pageSize + 1;
            int Max = pageIndex * pageSize + pageSize;
            recordcount = 0;
			StringBuilder strSql=new StringBuilder();
			// The caller's strings are placed into the statement as given. ordercol and ordertype
			// form the OVER clause, and strCondition must start with AND because it follows WHERE
			// 1 = 1. A non-empty strAddField must end with a comma because row_number follows it.
			strSql.AppendFormat("select * from (SELECT *, {3} row_number() over(order by {0} {1}) as rowno FROM Net_APP_Start WHERE 1 = 1 {2}) aa where rowno between @Min and @Max;", ordercol, ordertype, strCondition, strAddField);
            // This statement counts all rows that match strCondition, without paging, and becomes
            // the second result table.
            strSql.AppendFormat("select count(0) FROM Net_APP_Start WHERE 1 = 1 {0}", strCondition);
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
                // Tables[0] holds the requested page with the extra rowno column, and Tables[1]
                // holds one row with the count. A count that does not parse leaves recordcount at
                // 0.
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

-- MySQL 接口数据库结构：Net_Project_DetailDAL 读取的楼盘表
CREATE TABLE t_landed_property (
    id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
    city varchar(50) NULL,
    code varchar(50) NULL,
    title varchar(200) NULL,
    addressFull varchar(500) NULL,
    lat varchar(50) NULL,
    lng varchar(50) NULL
) DEFAULT CHARSET=utf8mb4;

/*
 * Reminder categories: all, birthdays, insurance and inspection dates, projects, member cards,
 * stock limits.
 */
namespace DbPersistence.DbObject.客户管理.提醒
{
    public enum ECustomerAlertType
    {
        所有提醒类别,
        客户生日,
        保险日期, 
        年检日期,
        服务项目提醒,
        商品项目提醒,
        会员卡过期,
        会员卡余额, 
        库存商品上限,
        库存商品下限,
        员工生日
    }
}

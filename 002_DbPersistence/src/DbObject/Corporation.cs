/*
 * Holds a company's contact and address profile as fifteen string properties, each a plain wrapper
 * over a private field. The lowercase load method fills the object from a DataRow, reading one
 * column per field under the field's own name. Nothing in this class writes back to a database or
 * tracks a row id. Fields start as empty strings, except the web address, so a new object's
 * getters return no null until something assigns one.
 */
using System.Text;
using System.Data;
namespace DbPersistence.DbObject
{
    /// <summary>
    /// 公司
    /// </summary>
    public class Corporation
    {
        /// <summary>
        /// 公司名称
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        /// <summary>
        /// 公司名称拼音缩写
        /// </summary>
        public string NamePy
        {
            get { return _NamePy; }
            set { _NamePy = value; }
        }
        /// <summary>
        /// 省份
        /// </summary>
        public string Province
        {
            get { return _Province; }
            set { _Province = value; }
        }
        /// <summary>
        /// 城市
        /// </summary>
        public string City
        {
            get { return _City; }
            set { _City = value; }
        }
        /// <summary>
        /// 区县
        /// </summary>
        public string County
        {
            get { return _County; }
            set { _County = value; }
        }
        /// <summary>
        /// 邮政编码
        /// </summary>
        public string PostCode
        {
            get { return _PostCode; }
            set { _PostCode = value; }
        }
        /// <summary>
        /// 详细地址
        /// </summary>
        public string Address
        {
            get { return _Address; }
            set { _Address = value; }
        }
        /// <summary>
        /// 法人姓名
        /// </summary>
        public string LegalPerson
        {
            get { return _LegalPerson; }
            set { _LegalPerson = value; }
        }
        /// <summary>
        /// 联系电话1
        /// </summary>
        public string Telephone
        {
            get { return _Telephone; }
            set { _Telephone = value; }
        }
        /// <summary>
        /// 联系手机2
        /// </summary>
        public string Mobile
        {
            get { return _Mobile; }
            set { _Mobile = value; }
        }
        /// <summary>
        /// 传真号码
        /// </summary>
        public string FaxPhone
        {
            get { return _FaxPhone; }
            set { _FaxPhone = value; }
        }
        /// <summary>
        /// 电子邮箱
        /// </summary>
        public string Email
        {
            get { return _Email; }
            set { _Email = value; }
        }
        /// <summary>
        /// 网址
        /// </summary>
        public string Web
        {
            get { return _Web; }
            set { _Web = value; }
        }
        /// <summary>
        /// QQ群
        /// </summary>
        public string QQ
        {
            get { return _QQ; }
            set { _QQ = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo
        {
            get { return _Memo; }
            set { _Memo = value; }
        }
        #region IRelationDataBase 成员

        /// <summary>
        /// Returns at once on a null row and leaves every field as it was. Otherwise each column
        /// goes through Util.GetString and is assigned through the public setter, so the row must
        /// contain all fifteen underscore-prefixed columns or the DataRow indexer throws.
        /// </summary>
        public void load(System.Data.DataRow Row, IRelationHelper DataContion)
        {
            if (Row == null) return;
            // Column keys are string literals spelled like the private fields. Renaming a field
            // does not change which column is read, so keep the two in step by hand.
            Name = Util.GetString(Row["_Name"]);
            NamePy = Util.GetString(Row["_NamePy"]);
            Province = Util.GetString(Row["_Province"]);
            City = Util.GetString(Row["_City"]);
            County = Util.GetString(Row["_County"]);
            PostCode = Util.GetString(Row["_PostCode"]);
            Address = Util.GetString(Row["_Address"]);
            LegalPerson = Util.GetString(Row["_LegalPerson"]);
            Telephone = Util.GetString(Row["_Telephone"]);
            Mobile = Util.GetString(Row["_Mobile"]);
            FaxPhone = Util.GetString(Row["_FaxPhone"]);
            Email = Util.GetString(Row["_Email"]);
            Web = Util.GetString(Row["_Web"]);
            QQ = Util.GetString(Row["_QQ"]);
            Memo = Util.GetString(Row["_Memo"]);
        }
        #endregion
        /// <summary>
        /// With empty-string defaults, the getters return "" rather than null for any field that
        /// neither a caller nor load has set.
        /// </summary>
        private string _Name = string.Empty;
        private string _NamePy = string.Empty;
        private string _Province = string.Empty;
        private string _City = string.Empty;
        private string _County = string.Empty;
        private string _PostCode = string.Empty;
        private string _Address = string.Empty;
        private string _LegalPerson = string.Empty;
        private string _Telephone = string.Empty;
        private string _Mobile = string.Empty;
        private string _FaxPhone = string.Empty;
        private string _Email = string.Empty;
        private string _Web = "Http://";
        private string _QQ = string.Empty;
        private string _Memo = string.Empty;
    }
}

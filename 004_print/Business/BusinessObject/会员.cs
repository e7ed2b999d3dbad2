/*
 * Wraps stored member cards, card categories and their discounted-project entries, plus the two
 * member documents that open a card and top one up. Each wrapper keeps one Db object and reads or
 * writes through it. Lists and nested wrappers are created anew on every property read. Lookups
 * that find nothing return new in-memory objects instead of null. MemberCard's internal level,
 * name and mobile helpers return empty strings for a missing level or customer. Both documents
 * reuse those helpers through a private Card property that substitutes an empty card when none is
 * linked.
 */
using System;
using System.Collections.Generic;
using DbMember = DbPersistence.DbObject.会员管理;
using DbMemberDoc = DbPersistence.DbObject.会员管理.会员管理单据;

namespace Business.BusinessObject.会员
{
    /// <summary>
    /// 会员卡类别（与数据库中的会员卡类别按顺序对应）
    /// </summary>
    public enum EMemberCategory
    {
        /// <summary>
        /// The only member, with underlying value 0; it is converted to the Db enum by value, so
        /// the Db enum's first member must match it.
        /// </summary>
        储值卡
    }

    /// <summary>
    /// 会员卡
    /// </summary>
    public class MemberCard
    {
        internal readonly DbMember.MemberCard Data;

        internal MemberCard(DbMember.MemberCard data)
        {
            Data = data;
        }

        public static MemberCard NewMemberCard()
        {
            // An empty card built in memory; nothing is stored and no number is set.
            return new MemberCard(new DbMember.MemberCard());
        }

        /// <summary>
        /// 按卡号取保存的会员卡，没有该卡时为新卡
        /// </summary>
        public static MemberCard GetMemberCardByNumber(string memberNumber)
        {
            // Loads every stored card and scans them in order. The first card whose number equals
            // memberNumber wins (ordinal string equality, and null matches null), so duplicate
            // numbers resolve by load order.
            foreach (DbMember.MemberCard card in DataPortal.Load<DbMember.MemberCard>())
            {
                if (card.MemberNubmer == memberNumber)
                    return new MemberCard(card);
            }
            // The new card returned when nothing matches does not carry memberNumber; callers must
            // set MemberNumber themselves if they need it.
            return NewMemberCard();
        }

        public decimal Money { get { return Data.Money; } }

        /// <summary>
        /// A new wrapper list on each read; edits to it do not reach Data.PreferenceProjectList.
        /// </summary>
        public PreferenceProjectEntryList PreferenceProjectList { get { return new PreferenceProjectEntryList(Data.PreferenceProjectList); } }

        public string MemberNumber { get { return Data.MemberNubmer; } set { Data.MemberNubmer = value; } }

        public MemberCardCategory TheCategory
        {
            // Null stays null here, unlike the empty-object fallbacks used elsewhere, so callers
            // must check the result.
            get { return Data.TheCategory == null ? null : new MemberCardCategory(Data.TheCategory); }
            // Null clears the category; otherwise the wrapped Db category is stored by reference.
            set { Data.TheCategory = value == null ? null : value.Data; }
        }

        public Customer OwnCustomer
        {
            // Write-only; value must be non-null because its Data is read.
            set { Data.OwnCustomer = value.Data; }
        }

        public string EndValid
        {
            // Formats with the current culture's short date pattern, dropping the time part.
            get { return Data.EndValid.ToShortDateString(); }
            // Parses with the current culture. Text that does not parse throws FormatException, so
            // strings from the getter round-trip only under the same culture.
            set { Data.EndValid = DateTime.Parse(value); }
        }

        /// <summary>
        /// Returns an empty string rather than null when no level is linked; the customer helpers
        /// below follow the same rule for a missing customer.
        /// </summary>
        internal string LevelName { get { return Data.Level == null ? string.Empty : Data.Level.Name; } }

        internal string CustomerName { get { return Data.OwnCustomer == null ? string.Empty : Data.OwnCustomer.CustomerName; } }

        internal string CustomerMobile { get { return Data.OwnCustomer == null ? string.Empty : Data.OwnCustomer.Mobile; } }
    }

    /// <summary>
    /// 会员卡类别
    /// </summary>
    public class MemberCardCategory
    {
        internal readonly DbMember.MemberCategory Data;

        internal MemberCardCategory(DbMember.MemberCategory data)
        {
            Data = data;
        }

        public static MemberCardCategory NewMemberCardCategory(EMemberCategory category, MemberCardCategory parent)
        {
            DbMember.MemberCategory data = new DbMember.MemberCategory();
            // Converts by underlying value, so 储值卡 (0) maps to the Db enum's first member.
            data.OwnCategory = (DbMember.EMemberCategory)category;
            // The stored name is the enum member's identifier, for example "储值卡".
            data.Name = category.ToString();
            // A null parent makes a top-level category; otherwise the parent's Db category is
            // linked by reference.
            data.ParentCategory = parent == null ? null : parent.Data;
            return new MemberCardCategory(data);
        }

        public string Name { get { return Data.Name; } }
    }

    public class PreferenceProjectEntryList : List<PreferenceProjectEntry>
    {
        internal PreferenceProjectEntryList(List<DbMember.PreferenceProjectEntry> list)
        {
            foreach (DbMember.PreferenceProjectEntry e in list)
                Add(new PreferenceProjectEntry(e));
        }
    }

    /// <summary>
    /// 会员卡优惠项目
    /// </summary>
    public class PreferenceProjectEntry
    {
        internal readonly DbMember.PreferenceProjectEntry Data;

        internal PreferenceProjectEntry(DbMember.PreferenceProjectEntry data)
        {
            Data = data;
        }

        public string Encoding { get { return Data.Encoding; } }

        public string Name { get { return Data.Name; } }

        public decimal Price { get { return Data.Price; } }

        public float Number { get { return Data.Number; } }

        public float Rate { get { return Data.Rate; } }

        /// <summary>
        /// Preference is used as a per-unit amount. With Price 100, Preference 80 and Number 2,
        /// OldTotal gives 200 and Total gives 160, each after converting the float Number to
        /// decimal.
        /// </summary>
        public decimal Preference { get { return Data.Preference; } }

        /// <summary>
        /// 原价金额
        /// </summary>
        public decimal OldTotal { get { return Data.Price * (decimal)Data.Number; } }

        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal Total { get { return Data.Preference * (decimal)Data.Number; } }
    }
}

namespace Business.BusinessObject.会员.会员管理单据
{
    /// <summary>
    /// 会员办理单
    /// </summary>
    public class MemberCardAdd
    {
        internal readonly DbMemberDoc.MemberCardAdd Data;

        /// <summary>
        /// Public, unlike the card and category wrappers, so code outside the assembly can wrap an
        /// existing Db document.
        /// </summary>
        public MemberCardAdd(DbMemberDoc.MemberCardAdd data)
        {
            Data = data;
        }

        public static MemberCardAdd NewMemberCardAdd()
        {
            DbMemberDoc.MemberCardAdd data = new DbMemberDoc.MemberCardAdd();
            data.CreatTime = DateTime.Now;
            return new MemberCardAdd(data);
        }

        /// <summary>
        /// Wraps the linked card or a new empty one, rebuilding the wrapper on every read so the
        /// name and mobile fields below never see null.
        /// </summary>
        private MemberCard Card { get { return new MemberCard(Data.TheMemberCard ?? new DbMember.MemberCard()); } }

        public string Memo { get { return Data.Memo; } }

        public PreferenceProjectEntryList PreferenceProjectList { get { return new PreferenceProjectEntryList(Data.PreferenceProjectList); } }

        /// <summary>
        /// Read from the document's own field, not from the linked card.
        /// </summary>
        public string MemberNumber { get { return Data.MemberNumber; } }

        /// <summary>
        /// Can be null, since MemberCard.TheCategory returns null when the card has no category.
        /// </summary>
        public MemberCardCategory TheCategory { get { return Card.TheCategory; } }

        public string LevelName { get { return Card.LevelName; } }

        /// <summary>
        /// Same value as LevelName; both read the card's level name.
        /// </summary>
        public string MemberLevelName { get { return Card.LevelName; } }

        /// <summary>
        /// Checked separately so that a document with no card shows an empty string instead of the
        /// empty card's formatted date.
        /// </summary>
        public string EndValid { get { return Data.TheMemberCard == null ? string.Empty : Card.EndValid; } }

        public string CustomerName { get { return Card.CustomerName; } }

        public string CustomerMobile { get { return Card.CustomerMobile; } }

        public DateTime CreatTime { get { return Data.CreatTime; } }

        public decimal Money { get { return Data.Money; } }
    }

    /// <summary>
    /// 会员续费单
    /// </summary>
    public class MemberCardPrestore
    {
        internal readonly DbMemberDoc.MemberCardPrestore Data;

        public MemberCardPrestore(DbMemberDoc.MemberCardPrestore data)
        {
            Data = data;
        }

        public static MemberCardPrestore NewMemberCardPrestore()
        {
            DbMemberDoc.MemberCardPrestore data = new DbMemberDoc.MemberCardPrestore();
            data.CreatTime = DateTime.Now;
            return new MemberCardPrestore(data);
        }

        public MemberCard TheMemberCard
        {
            // Null when no card is linked; the private Card property below supplies the fallback.
            get { return Data.TheMemberCard == null ? null : new MemberCard(Data.TheMemberCard); }
            // value must be non-null; its Db card is stored by reference.
            set { Data.TheMemberCard = value.Data; }
        }

        /// <summary>
        /// Re-evaluates TheMemberCard on each read, so every derived field below builds new
        /// wrappers.
        /// </summary>
        private MemberCard Card { get { return TheMemberCard ?? MemberCard.NewMemberCard(); } }

        public string Memo { get { return Data.Memo; } }

        public PreferenceProjectEntryList PreferenceProjectList { get { return new PreferenceProjectEntryList(Data.PreferenceProjectList); } }

        /// <summary>
        /// 续费的会员卡号
        /// </summary>
        public string MemberNumber { get { return Card.MemberNumber; } }

        /// <summary>
        /// Reads Card twice, building two wrappers; a missing category gives an empty string.
        /// </summary>
        public string TheCategoryName { get { return Card.TheCategory == null ? string.Empty : Card.TheCategory.Name; } }

        public string LevelName { get { return Card.LevelName; } }

        /// <summary>
        /// There is no empty-string case here: with no card linked, the new card's EndValid is
        /// formatted.
        /// </summary>
        public string EndValid { get { return Card.EndValid; } }

        public string CustomerName { get { return Card.CustomerName; } }

        public string CustomerMobile { get { return Card.CustomerMobile; } }

        public DateTime CreatTime { get { return Data.CreatTime; } }

        public decimal Money { get { return Data.Money; } }
    }
}

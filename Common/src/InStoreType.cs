using AppResource;
using System;

namespace Common
{
     /// <summary>
     /// Members take implicit values 0 to 3 in declaration order, so inserting or reordering
     /// members changes what serialized or stored numbers mean.
     /// </summary>
     [Serializable]
    public enum InStoreType
    {
        /// <summary>
        /// 消费店内预存
        /// </summary>
        [System.ComponentModel.Description("消费店内预存")]
        INSTOREITEM,
        /// <summary>
        /// 消费店内积分
        /// </summary>
        [System.ComponentModel.Description("消费店内积分")]
        INSTOREPOINTS,
        /// <summary>
        /// 消费店内金额
        /// </summary>
        [System.ComponentModel.Description("消费店内金额")]
        INSTORECREDIT,
        /// <summary>
        /// 消费卡内金额
        /// </summary>
        [System.ComponentModel.Description("消费卡内金额")]
        INCARDCREDIT,
        /// <summary>
        /// 套餐
        /// </summary>
        [System.ComponentModel.Description("套餐")]
        COMBO,
        /// <summary>
        /// 店内预存
        /// </summary>
        [System.ComponentModel.Description("店内预存")]
        Credit,
        /// <summary>
        /// 默认
        /// </summary>
        [System.ComponentModel.Description("默认")]
        DEFAULT,
        /// <summary>
        /// 消费店内金额
        /// </summary>
        [System.ComponentModel.Description("消费店内金额")]
        InStoreCredit,
        /// <summary>
        /// 消费店内预存
        /// </summary>
        [System.ComponentModel.Description("消费店内预存")]
        InStoreItem,
        /// <summary>
        /// 金额
        /// </summary>
        [System.ComponentModel.Description("金额")]
        MONEY,
        /// <summary>
        /// 消费卡内金额
        /// </summary>
        [System.ComponentModel.Description("消费卡内金额")]
        MyCardCredit,
        /// <summary>
        /// 积分
        /// </summary>
        [System.ComponentModel.Description("积分")]
        POINT,
        /// <summary>
        /// 服务
        /// </summary>
        [System.ComponentModel.Description("服务")]
        SERVICE
    }

     /// <summary>
     /// The Description attribute holds the display label, and for DISCOUNT it differs from the
     /// summary text.
     /// </summary>
     [Serializable]
     public enum SalePolicyType
     {
         /// <summary>
         /// 累计店内积分
         /// </summary>
         [System.ComponentModel.Description("累计店内积分")]
         POINTS,

         /// <summary>
         /// 折扣率
         /// </summary>
         [System.ComponentModel.Description("商品打折")]
         DISCOUNT,

         [System.ComponentModel.Description("累计店内积分")]
         Points,

         [System.ComponentModel.Description("商品打折")]
         Discount
     }

     /// <summary>
     /// No member here carries a Description attribute.
     /// </summary>
     [Serializable]
     public enum ItemConvertAction
    {
        /// <summary>
        /// 可销售
        /// </summary>
        ONSALE,

        ONINVOICE,

        ONPAY,

        ConvertItem
     }
}

// Stand-in for the store payment bridges (Amazon, Samsung, OneStore, Alipay, WeChat): billing is
// not rebuilt; nothing is ever paid through them.
public abstract class BasePaymentWrapper
{
}

public class AmazonIapAndroid : BasePaymentWrapper
{
    public static readonly AmazonIapAndroid Instance = new AmazonIapAndroid();
}

public class SamsungIapAndroid : BasePaymentWrapper
{
    public static readonly SamsungIapAndroid Instance = new SamsungIapAndroid();
}

public class OneStorePayAndroid : BasePaymentWrapper
{
    public static readonly OneStorePayAndroid Instance = new OneStorePayAndroid();
}

public class AlipayAndroid : BasePaymentWrapper
{
    public static readonly AlipayAndroid Instance = new AlipayAndroid();
}

public class WechatPayAndroid : BasePaymentWrapper
{
    public static readonly WechatPayAndroid Instance = new WechatPayAndroid();
}

public class AlipayWechatAndroid : BasePaymentWrapper
{
    public static readonly AlipayWechatAndroid Instance = new AlipayWechatAndroid();
}

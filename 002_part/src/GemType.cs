//宝石类型，第i个宝石为i+1（1..7），只按数值使用
public enum GemType
{
}

/// <summary>
/// iPhone版のストア課金。処理はStoreFuncと同じ
/// </summary>
public class StoreIOSFunc : StoreFunc {
}

namespace ServiceTool {
    public class BluetoothService : BaseService {
    }
}

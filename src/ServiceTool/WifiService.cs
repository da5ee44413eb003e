namespace ServiceTool {
    public class WifiService : BaseService {
    }
}

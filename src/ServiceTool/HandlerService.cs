namespace ServiceTool {
    public class HandlerService : BaseService {
    }
}

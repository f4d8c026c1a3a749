namespace ZalvaRa.UI.UpdateDSTableAdapters {
    public class UpdateDS {
    }
}

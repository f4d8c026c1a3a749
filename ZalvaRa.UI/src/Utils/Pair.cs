namespace ZalvaRa.UI.Utils
{
    /// <summary>
    /// Класс, содержащий пару значений. Для последующего использования
    /// в создании ссылок на разделы авториазиции модуля Веб-клиента.
    /// При добавлении другой компанией веб-ресурса для отображения в нем 
    /// документов можно
    /// 1) менять код самостоятельно;
    /// 2) создавать новый список разделов для нового ресурса, 
    ///    по которым обеспечивается переход из Баланса.
    /// </summary>
    public class Pair
    {
        // Код для авторизации пользователя в соответствующем сервисе:
        // веб-сервис, сервис "потребность в конкретных типах подписки"
        private int code;
        // Описание ссылки, используемое в комбобоксе ViewLinks
        private string description;
        
        /// <summary>
        /// Construction goes through MakePair only.
        /// </summary>
        private Pair(int code, string description)
        {
            this.code = code;
            this.description = description;
        }

        public static Pair MakePair(int code, string description)
        {
            return new Pair(code, description);
        }
                
        /// <summary>
        /// Code used to authorize the user in the matching service.
        /// </summary>
        public int Code
        {
            get { return code; }
        }

        public string Description
        {
            get { return description; }
        }

        /// <summary>
        /// Returns the description, so a combo box showing Pair items displays it.
        /// </summary>
        public override string ToString()
        {
            return Description;
        }
        
    }
}

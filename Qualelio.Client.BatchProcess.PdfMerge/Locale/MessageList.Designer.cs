namespace Qualelio.Client.BatchProcess.PdfMerge.Locale {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class MessageList {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MessageList() {
        }
        
        /// <summary>
        ///   Возврат кэшированного экземпляра ResourceManager, использованного этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Qualelio.Client.BatchProcess.PdfMerge.Locale.MessageList", typeof(MessageList).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string app_action_publish_init {
            get {
                return ResourceManager.GetString("app.action.publish.init", resourceCulture);
            }
        }
        
        public static string app_label_options_local_storage {
            get {
                return ResourceManager.GetString("app.label.options.local.storage", resourceCulture);
            }
        }
        
        public static string app_label_options_local_storage_group {
            get {
                return ResourceManager.GetString("app.label.options.local.storage.group", resourceCulture);
            }
        }
        
        public static string app_label_options_local_storage_info {
            get {
                return ResourceManager.GetString("app.label.options.local.storage.info", resourceCulture);
            }
        }
        
        public static string app_msg_header_publish_delete_temp {
            get {
                return ResourceManager.GetString("app.msg.header.publish.delete.temp", resourceCulture);
            }
        }
        
        public static string app_msg_header_publish_itemList_get {
            get {
                return ResourceManager.GetString("app.msg.header.publish.itemList.get", resourceCulture);
            }
        }
        
        public static string app_msg_header_publish_itemList_merge {
            get {
                return ResourceManager.GetString("app.msg.header.publish.itemList.merge", resourceCulture);
            }
        }
        
        public static string app_msg_header_publish_itemList_publish {
            get {
                return ResourceManager.GetString("app.msg.header.publish.itemList.publish", resourceCulture);
            }
        }
        
        public static string app_msg_header_publish_itemList_status_set {
            get {
                return ResourceManager.GetString("app.msg.header.publish.itemList.status.set", resourceCulture);
            }
        }
        
        public static string app_plugin_batchMergePdf_button_add {
            get {
                return ResourceManager.GetString("app.plugin.batchMergePdf.button.add", resourceCulture);
            }
        }
        
        public static string app_plugin_batchMergePdf_button_apply {
            get {
                return ResourceManager.GetString("app.plugin.batchMergePdf.button.apply", resourceCulture);
            }
        }
        
        public static string app_plugin_batchMergePdf_button_cancel {
            get {
                return ResourceManager.GetString("app.plugin.batchMergePdf.button.cancel", resourceCulture);
            }
        }
        
        public static string app_plugin_batchMergePdf_button_delete {
            get {
                return ResourceManager.GetString("app.plugin.batchMergePdf.button.delete", resourceCulture);
            }
        }
        
        public static string app_plugin_batchMergePdf_button_deleteAll {
            get {
                return ResourceManager.GetString("app.plugin.batchMergePdf.button.deleteAll", resourceCulture);
            }
        }
        
        public static string app_plugin_batchMergePdf_button_execute {
            get {
                return ResourceManager.GetString("app.plugin.batchMergePdf.button.execute", resourceCulture);
            }
        }
        
        public static string app_plugin_batchMergePdf_button_move_down {
            get {
                return ResourceManager.GetString("app.plugin.batchMergePdf.button.move.down", resourceCulture);
            }
        }
        
        public static string app_plugin_batchMergePdf_button_move_up {
            get {
                return ResourceManager.GetString("app.plugin.batchMergePdf.button.move.up", resourceCulture);
            }
        }
        
        public static string app_plugin_batchMergePdf_button_ok {
            get {
                return ResourceManager.GetString("app.plugin.batchMergePdf.button.ok", resourceCulture);
            }
        }
        
        public static string app_plugin_batchMergePdf_button_setting {
            get {
                return ResourceManager.GetString("app.plugin.batchMergePdf.button.setting", resourceCulture);
            }
        }
        
        public static string app_plugin_batchMergePdf_grid_column_info {
            get {
                return ResourceManager.GetString("app.plugin.batchMergePdf.grid.column.info", resourceCulture);
            }
        }
        
        public static string app_plugin_batchMergePdf_grid_column_name {
            get {
                return ResourceManager.GetString("app.plugin.batchMergePdf.grid.column.name", resourceCulture);
            }
        }
        
        public static string app_plugin_batchMergePdf_grid_column_revision {
            get {
                return ResourceManager.GetString("app.plugin.batchMergePdf.grid.column.revision", resourceCulture);
            }
        }
        
        public static string app_plugin_batchMergePdf_header_local_storage_path {
            get {
                return ResourceManager.GetString("app.plugin.batchMergePdf.header.local.storage.path", resourceCulture);
            }
        }
        
        public static string app_plugin_batchMergePdf_path {
            get {
                return ResourceManager.GetString("app.plugin.batchMergePdf.path", resourceCulture);
            }
        }
        
        public static string app_plugin_batchMergePdf_processName {
            get {
                return ResourceManager.GetString("app.plugin.batchMergePdf.processName", resourceCulture);
            }
        }
        
        public static string app_plugin_batchMergePdf_windowTitle {
            get {
                return ResourceManager.GetString("app.plugin.batchMergePdf.windowTitle", resourceCulture);
            }
        }
        
        public static string app_plugin_button_setting {
            get {
                return ResourceManager.GetString("app.plugin.button.setting", resourceCulture);
            }
        }
        
        public static string app_title_common {
            get {
                return ResourceManager.GetString("app.title.common", resourceCulture);
            }
        }
    }
}

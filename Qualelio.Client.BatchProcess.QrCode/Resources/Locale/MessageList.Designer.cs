namespace Qualelio.Client.BatchProcess.QrCode.Resources.Locale {
    /// <summary>
    ///   指定された型の厳密に型指定されたリソース クラスです。既定のコンストラクタを使用して生成されました
    ///   。新規作成したクラスを除去するか、プロジェクトが既定値とは異なるビルドになったためにメンバーが削除された場合は、
    ///   ResGen を再度実行するか、VS プロジェクトをアップグレードしてください。
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class MessageList {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MessageList() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Qualelio.Client.BatchProcess.QrCode.Resources.Locale.MessageList", typeof(MessageList).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   このリソース クラスを使用して、すべての resource lookup に対する現在のスレッドの CurrentUICulture
        ///   プロパティをオーバーライドします。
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
        
        public static string app_label_options_autocad_path_group {
            get {
                return ResourceManager.GetString("app.label.options.autocad.path.group", resourceCulture);
            }
        }
        
        public static string app_label_options_autocad_path_info {
            get {
                return ResourceManager.GetString("app.label.options.autocad.path.info", resourceCulture);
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
        
        public static string app_msg_common_action_conf_std {
            get {
                return ResourceManager.GetString("app.msg.common.action.conf.std", resourceCulture);
            }
        }
        
        public static string app_msg_common_action_success_std {
            get {
                return ResourceManager.GetString("app.msg.common.action.success.std", resourceCulture);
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
        
        public static string app_msg_header_publish_itemList_process {
            get {
                return ResourceManager.GetString("app.msg.header.publish.itemList.process", resourceCulture);
            }
        }
        
        public static string app_msg_header_publish_itemList_publish {
            get {
                return ResourceManager.GetString("app.msg.header.publish.itemList.publish", resourceCulture);
            }
        }
        
        public static string app_msg_header_publish_publish {
            get {
                return ResourceManager.GetString("app.msg.header.publish.publish", resourceCulture);
            }
        }
        
        public static string app_msg_header_publish_workflow_after {
            get {
                return ResourceManager.GetString("app.msg.header.publish.workflow.after", resourceCulture);
            }
        }
        
        public static string app_msg_header_publish_workflow_before {
            get {
                return ResourceManager.GetString("app.msg.header.publish.workflow.before", resourceCulture);
            }
        }
        
        public static string app_msg_publish_action_publish_solution_select_file_correct_dir {
            get {
                return ResourceManager.GetString("app.msg.publish.action.publish.solution.select.file.correct.dir", resourceCulture);
            }
        }
        
        public static string app_msg_publish_error_cause_invalid_parent_content_type {
            get {
                return ResourceManager.GetString("app.msg.publish.error.cause.invalid.parent.content.type", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_button_add {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.button.add", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_button_apply {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.button.apply", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_button_cancel {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.button.cancel", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_button_delete {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.button.delete", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_button_deleteAll {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.button.deleteAll", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_button_execute {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.button.execute", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_button_move_down {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.button.move.down", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_button_move_up {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.button.move.up", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_button_ok {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.button.ok", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_button_setting {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.button.setting", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_grid_column_info {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.grid.column.info", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_grid_column_name {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.grid.column.name", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_grid_column_page_range {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.grid.column.page.range", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_grid_column_revision {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.grid.column.revision", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_grid_column_status {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.grid.column.status", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_header_local_storage_path {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.header.local.storage.path", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_path {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.path", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_processName {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.processName", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_publishoption_format {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.publishoption.format", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_publishoption_format_editable {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.publishoption.format.editable", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_publishoption_format_pdf {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.publishoption.format.pdf", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_publishoption_options_advanced {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.publishoption.options.advanced", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_publishoption_pdf_merge {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.publishoption.pdf.merge", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_publishoption_target_disk {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.publishoption.target.disk", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_publishoption_target_qualelio {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.publishoption.target.qualelio", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_publishoption_window_title {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.publishoption.window.title", resourceCulture);
            }
        }
        
        public static string app_plugin_batchQrCode_windowTitle {
            get {
                return ResourceManager.GetString("app.plugin.batchQrCode.windowTitle", resourceCulture);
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

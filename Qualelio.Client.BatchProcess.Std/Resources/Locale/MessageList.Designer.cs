namespace Qualelio.Client.BatchProcess.Std.Resources.Locale {
    /// <summary>
    ///   指定された型の型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して手動ではなく自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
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
        ///   このクラスで使用されてキャッシュされている ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Qualelio.Client.BatchProcess.Std.Resources.Locale.MessageList", typeof(MessageList).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   すべてについて、現在のスレッドの CurrentUICulture プロパティをオーバーライドします
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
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
        
        /// <summary>
        ///   {0} への登録 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_action_publish_init {
            get {
                return ResourceManager.GetString("app.action.publish.init", resourceCulture);
            }
        }
        
        /// <summary>
        ///   AutoCADの実行ファイルパスと引数 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_label_options_autocad_path_group {
            get {
                return ResourceManager.GetString("app.label.options.autocad.path.group", resourceCulture);
            }
        }
        
        /// <summary>
        ///   設計図面のPDF変換などに使用する AutoCAD 実行ファイルパスを入力してください。 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_label_options_autocad_path_info {
            get {
                return ResourceManager.GetString("app.label.options.autocad.path.info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカルディスク へ変更 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_label_options_local_storage {
            get {
                return ResourceManager.GetString("app.label.options.local.storage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカルストレージ のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_label_options_local_storage_group {
            get {
                return ResourceManager.GetString("app.label.options.local.storage.group", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカルストレージの保存先を入力してください。 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_label_options_local_storage_info {
            get {
                return ResourceManager.GetString("app.label.options.local.storage.info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   LISPファイルのパスと引数 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_label_options_lsp_path_group {
            get {
                return ResourceManager.GetString("app.label.options.lsp.path.group", resourceCulture);
            }
        }
        
        /// <summary>
        ///   設計図面のPDF変換やローカルディスクへの出力に使用するLISPファイルパスを入力してください。 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_label_options_lsp_path_info {
            get {
                return ResourceManager.GetString("app.label.options.lsp.path.info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   保存ファイルのGO メタデータ更新 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_msg_header_publish_commit_item_properties {
            get {
                return ResourceManager.GetString("app.msg.header.publish.commit.item.properties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   作成した保存用フォルダ以下のファイルを削除 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_msg_header_publish_delete_temp {
            get {
                return ResourceManager.GetString("app.msg.header.publish.delete.temp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PDFファイルへの変換 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_msg_header_publish_external_execute {
            get {
                return ResourceManager.GetString("app.msg.header.publish.external.execute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ライブラリへアイテムを追加 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_msg_header_publish_itemList_add {
            get {
                return ResourceManager.GetString("app.msg.header.publish.itemList.add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ライブラリからアイテムを取得 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_msg_header_publish_itemList_get {
            get {
                return ResourceManager.GetString("app.msg.header.publish.itemList.get", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アイテムリストの補正 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_msg_header_publish_itemList_publish {
            get {
                return ResourceManager.GetString("app.msg.header.publish.itemList.publish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ロールバック のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_msg_header_publish_itemList_rollback {
            get {
                return ResourceManager.GetString("app.msg.header.publish.itemList.rollback", resourceCulture);
            }
        }
        
        /// <summary>
        ///   結果ステータスの設定 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_msg_header_publish_itemList_status_set {
            get {
                return ResourceManager.GetString("app.msg.header.publish.itemList.status.set", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイルのライブラリへの保存 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_msg_header_publish_publish {
            get {
                return ResourceManager.GetString("app.msg.header.publish.publish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ワークフローの実行 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_msg_header_publish_workflow_after {
            get {
                return ResourceManager.GetString("app.msg.header.publish.workflow.after", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ワークフローの実行 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_msg_header_publish_workflow_before {
            get {
                return ResourceManager.GetString("app.msg.header.publish.workflow.before", resourceCulture);
            }
        }
        
        /// <summary>
        ///   登録するファイルは、ソリューションがあるディレクトリの直下に配置してください。 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_msg_publish_action_publish_solution_select_file_correct_dir {
            get {
                return ResourceManager.GetString("app.msg.publish.action.publish.solution.select.file.correct.dir", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アイテム要素が不整合のためライブラリ登録できません。 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_msg_publish_error_cause_invalid_parent_content_type {
            get {
                return ResourceManager.GetString("app.msg.publish.error.cause.invalid.parent.content.type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   追加 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_button_add {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.button.add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   適用 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_button_apply {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.button.apply", resourceCulture);
            }
        }
        
        /// <summary>
        ///   キャンセル のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_button_cancel {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.button.cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   削除 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_button_delete {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.button.delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   全て削除 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_button_deleteAll {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.button.deleteAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   一括登録 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_button_execute {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.button.execute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   へ下げる のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_button_move_down {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.button.move.down", resourceCulture);
            }
        }
        
        /// <summary>
        ///   へ上げる のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_button_move_up {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.button.move.up", resourceCulture);
            }
        }
        
        /// <summary>
        ///   OK のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_button_ok {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.button.ok", resourceCulture);
            }
        }
        
        /// <summary>
        ///   オプション のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_button_setting {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.button.setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ヒント のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_grid_column_info {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.grid.column.info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   現在名 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_grid_column_name {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.grid.column.name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   名称変更 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_grid_column_new_name {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.grid.column.new.name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   状態 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_grid_column_status {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.grid.column.status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカルストレージ保存先 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_header_local_storage_path {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.header.local.storage.path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   保存元 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_path {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   状態 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_processName {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.processName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Office・PDFファイルを同じフォルダにエクスポートする場合は、同じファイル形式を選択してください。 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_publishoption_format {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.publishoption.format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   変換後の形式 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_publishoption_format_editable {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.publishoption.format.editable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   既存ファイルに変更がある場合は名称変更 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_publishoption_mge_rename {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.publishoption.mge.rename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   権限昇格して登録 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_publishoption_options_advanced {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.publishoption.options.advanced", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PDF変換 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_publishoption_pdf_convert {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.publishoption.pdf.convert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PDF結合 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_publishoption_pdf_merge {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.publishoption.pdf.merge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   PDFの公開設定 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_publishoption_pdf_publish {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.publishoption.pdf.publish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ローカルディスクへ出力 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_publishoption_target_disk {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.publishoption.target.disk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ライブラリへ登録 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_publishoption_target_qualelio {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.publishoption.target.qualelio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   オプション のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_publishoption_window_title {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.publishoption.window.title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   参照 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_selectpath_target_disk {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.selectpath.target.disk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   保存先を変更 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_selectpath_target_qualelio {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.selectpath.target.qualelio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイル一括登録 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_batchStd_windowTitle {
            get {
                return ResourceManager.GetString("app.plugin.batchStd.windowTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   オプション のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_plugin_button_setting {
            get {
                return ResourceManager.GetString("app.plugin.button.setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイル一括登録 のようなローカライズされた文字列を検索します。
        /// </summary>
        public static string app_title_common {
            get {
                return ResourceManager.GetString("app.title.common", resourceCulture);
            }
        }
    }
}

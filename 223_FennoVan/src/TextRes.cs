#pragma warning disable 1591

namespace FennoVan {
    /// <summary>
    ///  特定のカルチャ、リソースの種類などで検索するための強く型指定されたリソース クラス
    /// </summary>
    /// <remarks>
    /// このクラスは StronglyTypedResourceBuilder クラスによって
    /// ResGen または Visual Studio のようなツールから自動生成されました。
    /// メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    /// ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class TextRes {

        /// <summary>
        /// Cached manager that every string property uses. It stays null until the ResourceManager
        /// getter first runs; from then on, the same instance serves all lookups.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Culture override passed to every lookup. It starts null, and a null culture makes
        /// GetString fall back to the calling thread's CurrentUICulture, so by default each thread
        /// gets text in its own UI language.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// Every member is static, so callers read strings without creating an instance; the
        /// constructor body is empty.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal TextRes() {
        }

        /// <summary>
        ///  このクラスによって使用されるキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Creates the manager on first access. No lock is taken, so two threads arriving
                // together may each build a manager, and the last assignment is the one kept. Both
                // managers read the same embedded resources, so lookups give the same results
                // either way.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the name of the embedded resource in this assembly.
                    // If the namespace or class is renamed without the resource file, every lookup
                    // throws MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FennoVan.TextRes", typeof(TextRes).Assembly);
                    resourceMan = temp;
                }
                // On every call after the first, this returns the cached manager without touching
                // the resources again.
                return resourceMan;
            }
        }

        /// <summary>
        ///  このリソース クラスを使用して、すべての資源検索の現在のスレッドの CurrentUICulture
        ///  プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Returns the last override that was set; null means no override is active.
                return resourceCulture;
            }
            set {
                // The field is static, so a value set here changes the language of every later
                // property read on every thread, not only the caller's. Setting null restores the
                // per-thread CurrentUICulture behavior.
                resourceCulture = value;
            }
        }

        /// <summary>
        ///  SA-90 電源アダプタ No.: {0}
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string AMBIENT_LIEGHT_ADAPTER_NUMBER {
            get {
                // Each property passes a literal key equal to its own name. The literal, not the
                // property name, must match the resource entry, and GetString returns null for a
                // key it cannot find. This entry is a format string: the caller fills {0}, so
                // String.Format(text, 12) yields the adapter line ending in 12.
                return ResourceManager.GetString("AMBIENT_LIEGHT_ADAPTER_NUMBER", resourceCulture);
            }
        }

        /// <summary>
        ///  偏光フィルタ(PAU-073)を計測器に装着してください。
        /// <br />
        ///                       偏光フィルタ(PAU-073) No.{0}
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string ATTACH_POL_FILTER {
            get {
                // Also a format string, with one {0} slot for the filter number. Its summary shows
                // the text split across lines with <br /> markers, which the displaying code
                // receives unchanged.
                return ResourceManager.GetString("ATTACH_POL_FILTER", resourceCulture);
            }
        }

        /// <summary>
        ///  《偏光ゼロキャリブレーション》
        /// <br />
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string CAPTION_CALIBRATE_POLARIZATION_ZERO {
            get {
                // Caption for the polarization zero calibration step. The instructions for the
                // same step are stored separately under MESSAGE_CALIBRATE_POLARIZATION_ZERO.
                return ResourceManager.GetString("CAPTION_CALIBRATE_POLARIZATION_ZERO", resourceCulture);
            }
        }

        /// <summary>
        ///  《ホワイトキャリブレーション》
        /// <br />
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string CAPTION_CALIBRATE_WHITE {
            get {
                // Caption for the white calibration step. Its body texts are the two
                // MESSAGE_CALIBRATE_WHITE entries, one for each filter state according to their
                // summaries.
                return ResourceManager.GetString("CAPTION_CALIBRATE_WHITE", resourceCulture);
            }
        }

        /// <summary>
        ///  通信エラー
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string CAPTION_COMMUNICATION_ERROR {
            get {
                // Short caption for communication failures. It is a separate key from the longer
                // DI_ERR_COMMUNICATE body text.
                return ResourceManager.GetString("CAPTION_COMMUNICATION_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///  《致命的なエラー》
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_CRITICAL {
            get {
                // The DI_ keys hold one text per status. Bracketed severity words such as this one
                // are short labels, kept apart from the multi-line DI_ERR_ messages.
                return ResourceManager.GetString("DI_CRITICAL", resourceCulture);
            }
        }

        /// <summary>
        ///  引数に異常な値が含まれています。
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_ARGUMENT {
            get {
                return ResourceManager.GetString("DI_ERR_ARGUMENT", resourceCulture);
            }
        }

        /// <summary>
        ///  背景データが登録されていません。
        ///  <br />
        ///                         &lt;前のページに戻り、背景データを登録してください。&gt;
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_BACKINGDATA_NOT_EXIST {
            get {
                // The DI_ERR_*_NOT_EXIST texts all send the user back to the previous page to
                // register data. They differ only in which data is missing: backing data here, and
                // elsewhere color set, target value or device data.
                return ResourceManager.GetString("DI_ERR_BACKINGDATA_NOT_EXIST", resourceCulture);
            }
        }

        /// <summary>
        ///  FD-5の電池残量が十分ではありません。
        ///  <br />
        ///                         FD-5を充電してください。
        ///  <br />
        ///                         （FD-5を使用中の場合は、改めて計測を実行してください）
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_BATTERY {
            get {
                // This text asks the user to charge and then measure again, while
                // DI_ERR_BATTERY_CELL below is the milder low-battery notice. The two keys carry
                // different severities, so they stay separate.
                return ResourceManager.GetString("DI_ERR_BATTERY", resourceCulture);
            }
        }

        /// <summary>
        ///  FD-5の電池残量が少ない状態です。
        ///  <br />
        ///                         早めに充電してください。
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_BATTERY_CELL {
            get {
                return ResourceManager.GetString("DI_ERR_BATTERY_CELL", resourceCulture);
            }
        }

        /// <summary>
        ///  FD-5の電池温度に異常な値が含まれています。
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_BATTERY_TEMP {
            get {
                return ResourceManager.GetString("DI_ERR_BATTERY_TEMP", resourceCulture);
            }
        }

        /// <summary>
        ///  キャリブレーションに必要なデータが壊れています。
        ///  <br />
        ///                         製造元にお問い合わせください。
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_CAL_DARK {
            get {
                return ResourceManager.GetString("DI_ERR_CAL_DARK", resourceCulture);
            }
        }

        /// <summary>
        ///  キャリブレーションを行う必要がありません。そのままご使用いただけます。
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_CAL_RECOMMENDED {
            get {
                // Despite the ERR prefix, the summary text says no calibration is needed and the
                // instrument can be used as it is.
                return ResourceManager.GetString("DI_ERR_CAL_RECOMMENDED", resourceCulture);
            }
        }

        /// <summary>
        ///  紫外線LED周辺がゴミ等により遮られているため、キャリブレーションを行うことができませんでした。
        ///  <br />
        ///  <br />
        ///  御確認いただき、測定光源をUV LEDに切替え、キャリブレーション取得からやり直してください。
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_CAL_UV_WLSHIFT {
            get {
                return ResourceManager.GetString("DI_ERR_CAL_UV_WLSHIFT", resourceCulture);
            }
        }

        /// <summary>
        ///  FD-5の出力光が不安定であるため、キャリブレーションを行うことができませんでした。
        ///  <br />
        ///  <br />
        ///  数時間後に改めてキャリブレーションを行ってください。
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_CAL_WHITE {
            get {
                // According to their summaries, the three calibration failure texts name different
                // causes: dark data damaged, UV LED area blocked, and unstable output light.
                return ResourceManager.GetString("DI_ERR_CAL_WHITE", resourceCulture);
            }
        }

        /// <summary>
        ///  計算に異常が発生しました。
        ///  <br />
        ///                         もう一度キャリブレーションを実行してください。
        ///  <br />
        ///                         （それでも発生する場合は製造元にで相談ください。）
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_CALCULATE {
            get {
                return ResourceManager.GetString("DI_ERR_CALCULATE", resourceCulture);
            }
        }

        /// <summary>
        ///  指定された測定セットが登録されていません。
        ///  <br />
        ///                         &lt;前のページに戻り、測定セットを登録してください。&gt;
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_COLORSET_NOT_EXIST {
            get {
                // The prompt for a missing color set. Dl_ERR_CONFLICTED_COLORSET further down is a
                // longer variant that also offers registering a target value.
                return ResourceManager.GetString("DI_ERR_COLORSET_NOT_EXIST", resourceCulture);
            }
        }

        /// <summary>
        ///  FD-5とのデータ通信に失敗しました。
        ///  <br />
        ///                         FD-5の接続状態や、電池残量を確認してください。
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_COMMUNICATE {
            get {
                return ResourceManager.GetString("DI_ERR_COMMUNICATE", resourceCulture);
            }
        }

        /// <summary>
        ///  指定されたデータが存在しません。
        ///  <br />
        ///                         &lt;前のページに戻り、機器データを登録してください。&gt;
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_DATA_NOT_EXIST {
            get {
                return ResourceManager.GetString("DI_ERR_DATA_NOT_EXIST", resourceCulture);
            }
        }

        /// <summary>
        ///  FD-5のA/Dコンバータに異常が発生しました。
        ///  <br />
        ///                         製造元にお問い合わせください。
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_DEVICE_AD {
            get {
                return ResourceManager.GetString("DI_ERR_DEVICE_AD", resourceCulture);
            }
        }

        /// <summary>
        ///  FD-5と接続できません。
        ///  <br />
        ///                         FD-5が接続ステーションに乗っているか確認してください。
        ///  <br />
        ///                         埃などでポートが塞がっていないか確認してください。
        ///  <br />
        ///                         &lt;ページ構成にて[通信開始]指示ボタンを有効にしてください。&gt;
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_DEVICE_CONNECTION {
            get {
                // This entry and DI_ERR_DEVICE_NOT_EXIST share most of their lines; only the
                // latter adds a cable check. Wording changes to one usually need to be made in the
                // other as well.
                return ResourceManager.GetString("DI_ERR_DEVICE_CONNECTION", resourceCulture);
            }
        }

        /// <summary>
        ///  FD-5のメモリに異常が発生しました。
        ///  <br />
        ///                         もう一度通信を実行し、メモリが保存されるか確認をしてください。
        ///  <br />
        ///                         （それでも発生する場合は製造元にで相談ください。）
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_DEVICE_MEMORY {
            get {
                return ResourceManager.GetString("DI_ERR_DEVICE_MEMORY", resourceCulture);
            }
        }

        /// <summary>
        ///  FD-5 と通信できません。
        ///  <br />
        ///                         FD-5が接続ステーションに乗っているか確認してください。
        ///  <br />
        ///                         埃などでポートが塞がっていないか確認してください。
        ///  <br />
        ///                         ケーブルが正しく接続されているか確認してください。
        ///  <br />
        ///                         &lt;ページ構成にて[通信開始]指示ボタンを有効にしてください。&gt;
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_DEVICE_NOT_EXIST {
            get {
                return ResourceManager.GetString("DI_ERR_DEVICE_NOT_EXIST", resourceCulture);
            }
        }

        /// <summary>
        ///  FD-5のリアルタイムクロックに異常が発生しました。
        ///  <br />
        ///                         異常が発生、计測値が正確でない可能性があります
        ///  <br />
        ///                         製造元にお問い合わせください。
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_DEVICE_RTC {
            get {
                // According to its summary, this text warns that measured values may be inaccurate
                // after a clock fault, in addition to telling the user to contact the
                // manufacturer.
                return ResourceManager.GetString("DI_ERR_DEVICE_RTC", resourceCulture);
            }
        }

        /// <summary>
        ///  入力値に異常な値が含まれています。
        ///  <br />
        ///                         &lt;前のページに戻り、設定値を修正してください。&gt;
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_INPUT {
            get {
                return ResourceManager.GetString("DI_ERR_INPUT", resourceCulture);
            }
        }

        /// <summary>
        ///  FD-5のLED印加電流値に異常が発生しました。
        ///  <br />
        ///                         もう一度計測を実行してください。
        ///  <br />
        ///                         （それでも発生する場合は制造元にて相談ください。）
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_LED_APPLYED_VOLTAGE {
            get {
                return ResourceManager.GetString("DI_ERR_LED_APPLYED_VOLTAGE", resourceCulture);
            }
        }

        /// <summary>
        ///  測定が中断しました。
        ///  <br />
        ///                         前のページで「キャンセル」を実行した場合は \r測定を中断しました。
        ///  <br />
        ///                         それ以外の場合は、作業メッセージの内容を確認して下さい。
        /// </summary>
        internal static string DI_ERR_MEAS_INTERRUPTED {
            get {
                // The summary for this entry lacks the usual closing lookup phrase and shows a \r
                // sequence in mid-sentence. GetString returns whatever the resource holds,
                // unchanged.
                return ResourceManager.GetString("DI_ERR_MEAS_INTERRUPTED", resourceCulture);
            }
        }

        /// <summary>
        ///  測定中に異常が発生しました。
        ///  <br />
        ///                         もう一度計測を実行して下さい。
        ///  <br />
        ///                         （それでも発生する場合は製造元にて相談ください。）
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_MEASURING {
            get {
                return ResourceManager.GetString("DI_ERR_MEASURING", resourceCulture);
            }
        }

        /// <summary>
        ///  FD-5は製造元によるキャリブレーションがされていません。
        ///  <br />
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_NOT_CALIBRATED {
            get {
                // This key and DI_ERR_NOT_CALIBRATED_POLARIZATION show the same sentence in their
                // summaries but are separate keys, so each can be reworded independently.
                return ResourceManager.GetString("DI_ERR_NOT_CALIBRATED", resourceCulture);
            }
        }

        /// <summary>
        ///  FD-5は製造元によるキャリブレーションがされていません。
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_NOT_CALIBRATED_POLARIZATION {
            get {
                return ResourceManager.GetString("DI_ERR_NOT_CALIBRATED_POLARIZATION", resourceCulture);
            }
        }

        /// <summary>
        ///  無効な値です。
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_NUMERIC {
            get {
                return ResourceManager.GetString("DI_ERR_NUMERIC", resourceCulture);
            }
        }

        /// <summary>
        ///  C光源は、メーカによる補正が行われていませんので、参考値としてご利用ください。
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_OBS_ILLUMINANT {
            get {
                // According to its summary, this is an advisory rather than a failure: results
                // under illuminant C are for reference only.
                return ResourceManager.GetString("DI_ERR_OBS_ILLUMINANT", resourceCulture);
            }
        }

        /// <summary>
        ///  計測光源に紫外線LEDを使用する場合は、LED内部ユニット印加電流の補正を行いますので、従来の機種や他の光源を使用する場合に比べ計測結果が異なる場合があります。参考としてご利用ください。
        ///  <br />
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_OVER_EXPOSURE {
            get {
                // The summary text is an advisory that results may differ when the UV LED light
                // source is used. Callers reach it only through this key.
                return ResourceManager.GetString("DI_ERR_OVER_EXPOSURE", resourceCulture);
            }
        }

        /// <summary>
        ///  計測対象の位置を確認できませんでした。
        ///  <br />
        ///                         パッチの確認を行う場合は、FD-5本体のスイッチを
        ///  <br />
        ///                         &lt;M0&gt;もしくは&lt;M3&gt;のいずれかにして再度ご測定ください。
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_PATCH_RECOGNITION {
            get {
                // The text refers to switch positions M0 and M3, the same codes that open the
                // MeasCondM0 and MeasCondM3 labels further down.
                return ResourceManager.GetString("DI_ERR_PATCH_RECOGNITION", resourceCulture);
            }
        }

        /// <summary>
        ///  偏光フィルタの装着状態とキャリブレーションの状態が異なっています。
        ///  <br />
        ///                         偏光フィルタ装着時は &lt;偏光ゼロキャリブレーション&gt;
        ///  <br />
        ///                         偏光フィルタなし時は &lt;ホワイトキャリブレーション&gt;
        ///  <br />
        ///                         を実行してください。
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_POLARIZATION_STATE {
            get {
                // Covers the same situation as POLARIZATION_FILTER_MISMATCH near the end, but
                // names both calibrations in angle brackets. The &lt; and &gt; in the summary are
                // the XML escapes for those brackets.
                return ResourceManager.GetString("DI_ERR_POLARIZATION_STATE", resourceCulture);
            }
        }

        /// <summary>
        ///  FD-5のセンサ温度に異常な値が含まれています。
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_SENSOR_TEMP {
            get {
                return ResourceManager.GetString("DI_ERR_SENSOR_TEMP", resourceCulture);
            }
        }

        /// <summary>
        ///  FD-5のシステムプログラムに関して異常が発生しました。
        ///  <br />
        ///                         製造元にお問い合わせください。
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_SYSTEM_VER {
            get {
                return ResourceManager.GetString("DI_ERR_SYSTEM_VER", resourceCulture);
            }
        }

        /// <summary>
        ///  指定された目標値が登録されていません。
        ///  <br />
        ///                         &lt;前のページに戻り、目標値を登録してください。&gt;
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_TARGETDATA_NOT_EXIST {
            get {
                return ResourceManager.GetString("DI_ERR_TARGETDATA_NOT_EXIST", resourceCulture);
            }
        }

        /// <summary>
        ///  FD-5とのデータ通信に失敗しました。
        ///  <br />
        ///                         USBドライバーのインストール状態を確認してください。
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERR_USB_SPEED {
            get {
                return ResourceManager.GetString("DI_ERR_USB_SPEED", resourceCulture);
            }
        }

        /// <summary>
        ///  《異常》
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_ERROR {
            get {
                // This entry and the four keys after it (normal end, not applicable, not
                // available, not supported) are bracketed one-word statuses, like DI_WARNING and
                // DI_CRITICAL.
                return ResourceManager.GetString("DI_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///  《正常終了》
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_NO_ERROR {
            get {
                return ResourceManager.GetString("DI_NO_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///  《非適用》
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_NOT_APPLICABLE {
            get {
                return ResourceManager.GetString("DI_NOT_APPLICABLE", resourceCulture);
            }
        }

        /// <summary>
        ///  《使用不可》
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_NOT_AVAILABLE {
            get {
                return ResourceManager.GetString("DI_NOT_AVAILABLE", resourceCulture);
            }
        }

        /// <summary>
        ///  《未サポート》
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("DI_NOT_SUPPORTED", resourceCulture);
            }
        }

        /// <summary>
        ///  《警告》
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string DI_WARNING {
            get {
                return ResourceManager.GetString("DI_WARNING", resourceCulture);
            }
        }

        /// <summary>
        ///  黒
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiBackingBlack {
            get {
                // Backing labels: black, unknown and white each have a key with the mixed-case
                // DiBacking prefix, unlike the uppercase DI_ keys.
                return ResourceManager.GetString("DiBackingBlack", resourceCulture);
            }
        }

        /// <summary>
        ///  不明
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiBackingUnknown {
            get {
                return ResourceManager.GetString("DiBackingUnknown", resourceCulture);
            }
        }

        /// <summary>
        ///  白
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiBackingWhite {
            get {
                return ResourceManager.GetString("DiBackingWhite", resourceCulture);
            }
        }

        /// <summary>
        ///  DIN
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiDenStatusDin {
            get {
                return ResourceManager.GetString("DiDenStatusDin", resourceCulture);
            }
        }

        /// <summary>
        ///  ISO Status A
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiDenStatusIsoA {
            get {
                return ResourceManager.GetString("DiDenStatusIsoA", resourceCulture);
            }
        }

        /// <summary>
        ///  ISO Status E
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiDenStatusIsoE {
            get {
                return ResourceManager.GetString("DiDenStatusIsoE", resourceCulture);
            }
        }

        /// <summary>
        ///  ISO Status I
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiDenStatusIsoI {
            get {
                return ResourceManager.GetString("DiDenStatusIsoI", resourceCulture);
            }
        }

        /// <summary>
        ///  ISO Status T
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiDenStatusIsoT {
            get {
                return ResourceManager.GetString("DiDenStatusIsoT", resourceCulture);
            }
        }

        /// <summary>
        ///  △E*ab
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiFormulaCieLabDe {
            get {
                // Color-difference formula labels: plain ΔE*ab, 2000, CIE94 and cmc(2:1) each have
                // a key, as does DiFormulaSelreRelDe, whose summary shows only ΔE.
                return ResourceManager.GetString("DiFormulaCieLabDe", resourceCulture);
            }
        }

        /// <summary>
        ///  △E*ab(2000)
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiFormulaCieLabDe2000 {
            get {
                return ResourceManager.GetString("DiFormulaCieLabDe2000", resourceCulture);
            }
        }

        /// <summary>
        ///  △E*ab(CIE94)
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiFormulaCieLabDe94 {
            get {
                return ResourceManager.GetString("DiFormulaCieLabDe94", resourceCulture);
            }
        }

        /// <summary>
        ///  △E*ab(cmc(2:1))
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiFormulaCieLabDeCmc {
            get {
                return ResourceManager.GetString("DiFormulaCieLabDeCmc", resourceCulture);
            }
        }

        /// <summary>
        ///  ΔE
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiFormulaSelreRelDe {
            get {
                return ResourceManager.GetString("DiFormulaSelreRelDe", resourceCulture);
            }
        }

        /// <summary>
        ///  白熱電球
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiIlluminantA {
            get {
                // Illuminant display names begin here. Each key carries an illuminant code (A, C,
                // D50, D65, several F codes, and others), and its text is a descriptive name.
                return ResourceManager.GetString("DiIlluminantA", resourceCulture);
            }
        }

        /// <summary>
        ///  蛍光灯標準
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiIlluminantC {
            get {
                return ResourceManager.GetString("DiIlluminantC", resourceCulture);
            }
        }

        /// <summary>
        ///  印刷観察用D50
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiIlluminantD50 {
            get {
                return ResourceManager.GetString("DiIlluminantD50", resourceCulture);
            }
        }

        /// <summary>
        ///  昼光D65
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiIlluminantD65 {
            get {
                return ResourceManager.GetString("DiIlluminantD65", resourceCulture);
            }
        }

        /// <summary>
        ///  日用品光源（B）
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiIlluminantF10 {
            get {
                return ResourceManager.GetString("DiIlluminantF10", resourceCulture);
            }
        }

        /// <summary>
        ///  日用品光源（B'）
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiIlluminantF11 {
            get {
                return ResourceManager.GetString("DiIlluminantF11", resourceCulture);
            }
        }

        /// <summary>
        ///  日用品光源（A'）
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiIlluminantF12 {
            get {
                return ResourceManager.GetString("DiIlluminantF12", resourceCulture);
            }
        }

        /// <summary>
        ///  日用品光源（F2）
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiIlluminantF2 {
            get {
                return ResourceManager.GetString("DiIlluminantF2", resourceCulture);
            }
        }

        /// <summary>
        ///  日用品光源（F6）
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiIlluminantF6 {
            get {
                return ResourceManager.GetString("DiIlluminantF6", resourceCulture);
            }
        }

        /// <summary>
        ///  家電量販店照明
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiIlluminantF7 {
            get {
                return ResourceManager.GetString("DiIlluminantF7", resourceCulture);
            }
        }

        /// <summary>
        ///  家電量販店照明（D50）
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiIlluminantF8 {
            get {
                return ResourceManager.GetString("DiIlluminantF8", resourceCulture);
            }
        }

        /// <summary>
        ///  家電量販店照明（L）
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiIlluminantF9 {
            get {
                return ResourceManager.GetString("DiIlluminantF9", resourceCulture);
            }
        }

        /// <summary>
        ///  D50相当
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiIlluminantId50 {
            get {
                // According to their summaries, Id50 and Id65 read as equivalents of D50 and D65.
                // They remain separate keys from DiIlluminantD50 and DiIlluminantD65.
                return ResourceManager.GetString("DiIlluminantId50", resourceCulture);
            }
        }

        /// <summary>
        ///  D65相当
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiIlluminantId65 {
            get {
                return ResourceManager.GetString("DiIlluminantId65", resourceCulture);
            }
        }

        /// <summary>
        ///  偏光照明
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiIlluminantPol {
            get {
                return ResourceManager.GetString("DiIlluminantPol", resourceCulture);
            }
        }

        /// <summary>
        ///  ユーザ定義1
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiIlluminantUser1 {
            get {
                // Only one user-defined illuminant label exists, under the key DiIlluminantUser1.
                return ResourceManager.GetString("DiIlluminantUser1", resourceCulture);
            }
        }

        /// <summary>
        ///  紫外線カット
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string DiIlluminantUvCut {
            get {
                return ResourceManager.GetString("DiIlluminantUvCut", resourceCulture);
            }
        }

        /// <summary>
        ///  指定されたデータが存在しません。
        ///  <br />
        ///                         &lt;前のページに戻り、測定セットを再登録してください。&gt;
        ///  <br />
        ///                         または、指定された測定セットを使用の目標値を登録してください。&gt;
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string Dl_ERR_CONFLICTED_COLORSET {
            get {
                // This key starts with D followed by a lowercase l (Dl_), not DI_, and the
                // property name and the literal must both be written that way.
                return ResourceManager.GetString("Dl_ERR_CONFLICTED_COLORSET", resourceCulture);
            }
        }

        /// <summary>
        ///  ポートがオープンできませんでした。
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string ERROR_COULD_NOT_OPEN_PORT {
            get {
                // Label for a port that failed to open. The two ERROR_ texts that follow share a
                // second line asking the user to check power and cable.
                return ResourceManager.GetString("ERROR_COULD_NOT_OPEN_PORT", resourceCulture);
            }
        }

        /// <summary>
        ///  計測器との接続がきれました。
        ///  <br />
        ///                         計測器の電源を確認し、ケーブルが正しくつながっていることを確認してください。
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string ERROR_DISCONNECTED {
            get {
                return ResourceManager.GetString("ERROR_DISCONNECTED", resourceCulture);
            }
        }

        /// <summary>
        ///  計測器に正しくデータを送信できませんでした。
        ///  <br />
        ///                         計測器の電源を確認し、ケーブルが正しくつながっていることを確認してください。
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string ERROR_TRANSMITTING_DATA {
            get {
                return ResourceManager.GetString("ERROR_TRANSMITTING_DATA", resourceCulture);
            }
        }

        /// <summary>
        ///  《製造元》
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string FACTORY_CALIBRATION {
            get {
                // Bracketed label for calibration done by the manufacturer, in the same bracket
                // style as the DI_ status words.
                return ResourceManager.GetString("FACTORY_CALIBRATION", resourceCulture);
            }
        }

        /// <summary>
        ///  通信エラー&lt;FD-5&gt;
        ///  <br />
        ///                       {0}
        ///  <br />
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string FD75_ERRORMESSAGE {
            get {
                // Format string with a single {0} slot, which the caller fills with the detail
                // shown under the communication error header.
                return ResourceManager.GetString("FD75_ERRORMESSAGE", resourceCulture);
            }
        }

        /// <summary>
        ///  ファームウエアバージョン
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string FIRMWARE {
            get {
                // FIRMWARE, MODEL and MESSAGE_SERIAL_NUMBER are plain field labels for instrument
                // information and contain no format slots.
                return ResourceManager.GetString("FIRMWARE", resourceCulture);
            }
        }

        /// <summary>
        ///  M0 反射率
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string MeasCondM0 {
            get {
                // Measurement condition labels for M0 to M3, one per key. Each text starts with
                // its mode code, followed by a short description.
                return ResourceManager.GetString("MeasCondM0", resourceCulture);
            }
        }

        /// <summary>
        ///  M1 透過率
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string MeasCondM1 {
            get {
                return ResourceManager.GetString("MeasCondM1", resourceCulture);
            }
        }

        /// <summary>
        ///  M2 紫光カット反射率
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string MeasCondM2 {
            get {
                return ResourceManager.GetString("MeasCondM2", resourceCulture);
            }
        }

        /// <summary>
        ///  M3 パッチ測定モード
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string MeasCondM3 {
            get {
                return ResourceManager.GetString("MeasCondM3", resourceCulture);
            }
        }

        /// <summary>
        ///  ダークキャリブレーションメッセージ
        ///  ・暗室で計測器のフードエンドをゼロキャリブレーション部に当ててから実行してください。
        ///  ・偏光観察用キャリブレーションは偏光フィルタ装着時のみ実行可能です。
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string MESSAGE_CALIBRATE_POLARIZATION_ZERO {
            get {
                // Instructions for polarization zero calibration. The hood end must rest on the
                // zero calibration part in a dark room, and the step runs only with the polarizing
                // filter fitted.
                return ResourceManager.GetString("MESSAGE_CALIBRATE_POLARIZATION_ZERO", resourceCulture);
            }
        }

        /// <summary>
        ///  ホワイトキャリブレーションメッセージ
        ///  ・白色校正板をCM-A130に接触させてから実行してください。
        ///  ・ホワイトキャリブレーションはすべてのモードでキャリブレーションが可能です。
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string MESSAGE_CALIBRATE_WHITE_NO_POL {
            get {
                // Both the NO_POL and POL entries are white calibration messages. According to
                // their summaries, one covers use without a filter and the other asks the user to
                // confirm that a filter is fitted.
                return ResourceManager.GetString("MESSAGE_CALIBRATE_WHITE_NO_POL", resourceCulture);
            }
        }

        /// <summary>
        ///  ホワイトキャリブレーションメッセージ
        ///  偏光フィルタが計測器に装着されていることを確認してください。
        ///  偏光フィルタが装着されていない場合は、偏光キャリブレーションは実行できません。
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string MESSAGE_CALIBRATE_WHITE_POL {
            get {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_WHITE_POL", resourceCulture);
            }
        }

        /// <summary>
        ///  計測器のキャリブレーション完了
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string MESSAGE_CALIBRATED {
            get {
                // Success notices for calibration and connection. They are single lines with no
                // format slots.
                return ResourceManager.GetString("MESSAGE_CALIBRATED", resourceCulture);
            }
        }

        /// <summary>
        ///  計測器への接続成功
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string MESSAGE_CONNECTED {
            get {
                return ResourceManager.GetString("MESSAGE_CONNECTED", resourceCulture);
            }
        }

        /// <summary>
        ///  キャリブレーションに失敗しました。
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string MESSAGE_ERROR_IN_CALIBRATION {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_IN_CALIBRATION", resourceCulture);
            }
        }

        /// <summary>
        ///  ホワイトキャリブレーションが実行されていません。
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string MESSAGE_NOT_CALIBRATED {
            get {
                // Says that white calibration has not been run. This differs from
                // DI_ERR_NOT_CALIBRATED, which concerns calibration by the manufacturer.
                return ResourceManager.GetString("MESSAGE_NOT_CALIBRATED", resourceCulture);
            }
        }

        /// <summary>
        ///  計測器シリアル番号
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string MESSAGE_SERIAL_NUMBER {
            get {
                return ResourceManager.GetString("MESSAGE_SERIAL_NUMBER", resourceCulture);
            }
        }

        /// <summary>
        ///  モデル名称
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string MODEL {
            get {
                return ResourceManager.GetString("MODEL", resourceCulture);
            }
        }

        /// <summary>
        ///  偏光フィルタ取付状態
        /// 有り番号={0}
        /// 無し
        /// </summary>
        internal static string POL_FILETR_NUMBER {
            get {
                // The key is spelled POL_FILETR_NUMBER. According to its summary, the text lists a
                // fitted state with {0} for the number and a not-fitted state on separate lines,
                // so String.Format with one argument fills it.
                return ResourceManager.GetString("POL_FILETR_NUMBER", resourceCulture);
            }
        }

        /// <summary>
        ///  偏光フィルタの装着状態とキャリブレーションの状態が異なっています。
        ///  <br />
        ///                         偏光フィルタが装着されている場合は、偏光キャリブレーションを実行してください。装着されていない場合は、ホワイトキャリブレーションを実行してください。
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string POLARIZATION_FILTER_MISMATCH {
            get {
                // The plainer wording of DI_ERR_POLARIZATION_STATE: fitted filter means
                // polarization calibration, no filter means white calibration.
                return ResourceManager.GetString("POLARIZATION_FILTER_MISMATCH", resourceCulture);
            }
        }

        /// <summary>
        ///  偏光フィルタ(PAU-073)を計測器から取り外してください。
        /// </summary>
        internal static string REMOVE_POL_FILTER {
            get {
                // Counterpart to ATTACH_POL_FILTER, but without a {0} slot, so it can be shown
                // without formatting.
                return ResourceManager.GetString("REMOVE_POL_FILTER", resourceCulture);
            }
        }

        /// <summary>
        ///  RemoteTriggerモード
        ///  に類似している文字列を検索します。
        /// </summary>
        internal static string ScanningModeRemoteTrigger {
            get {
                return ResourceManager.GetString("ScanningModeRemoteTrigger", resourceCulture);
            }
        }

        /// <summary>
        ///  校正板No.: {0} 反射標準グレー
        ///  <br /> の類似した文字列を検索します。
        /// </summary>
        internal static string WHITE_TILE_NUMBER {
            get {
                // Format string whose {0} takes the calibration tile number, like the other
                // *_NUMBER entries.
                return ResourceManager.GetString("WHITE_TILE_NUMBER", resourceCulture);
            }
        }
    }
}

namespace FennoVan.Model
{
    using System;
    using System.Text;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// DI_CERTIFICATION_COLORDATA
    /// </summary>
    public class Fd75CertificationColorData
    {

        /// <summary>
        /// DI_CERTIFICATION_COLORDATA
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Ansi)]
        private unsafe struct DiCertificationColordata
        {
            /// <summary>
            /// 認証バックカラーネーム
            /// </summary>
            [FieldOffset(0)] public fixed byte ColorDataName[10];
            /// <summary>
            /// The name buffer covers bytes 0 to 9, so bytes 10 and 11 are an unused gap and L*
            /// starts at 12. Because the offsets are set explicitly, the byte layout produced by
            /// AsByteArray stays fixed whatever the field order.
            /// </summary>
            [FieldOffset(12)] public float CieL;
            [FieldOffset(16)] public float CieA;
            [FieldOffset(20)] public float CieB;
            /// <summary>
            /// Stored as the enum, not a bool. The next field at 28 leaves exactly four bytes for
            /// it.
            /// </summary>
            [FieldOffset(24)] public DI_ENABLED_COLORDATA EnabledColorData;
            /// <summary>
            /// DL, DA, DB and DE hold the values of ToleranceL, ToleranceA, ToleranceB and
            /// ToleranceE, at consecutive four-byte offsets from 28 to 40.
            /// </summary>
            [FieldOffset(28)] public float DL;
            [FieldOffset(32)] public float DA;
            [FieldOffset(36)] public float DB;
            [FieldOffset(40)] public float DE;
            /// <summary>
            /// This is the last field, so the total size of the struct, and therefore the byte
            /// array length, depends on the size of this enum.
            /// </summary>
            [FieldOffset(44)] public DI_CERTIFICATION_JUDGEMENT EnabledJudgement;
        }

        /// <summary>
        /// The single store for every property. Because it is a struct held by value inside this
        /// object, property setters change it in place and AsByteArray reads it as it stands.
        /// </summary>
        private DiCertificationColordata diCertificationColorData;

        /// <summary>
        /// Only 8 of the 10 name bytes carry characters. The setter clears 9 bytes and writes at
        /// most 8, leaving byte 8 as a zero terminator, and the getter decodes only the first 8.
        /// </summary>
        private const int ColorDataNameLength = 8;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Fd75CertificationColorData() : this(true)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="enabled">設定値の有効無効</param>
        public Fd75CertificationColorData(Boolean enabled)
        {
            // Each field is set through its property, so both enum fields receive explicit members
            // (ENABLE/DISABLE, ON/OFF). The empty name also clears the name buffer.
            ColorDataName = "";
            CieL = 0;
            CieA = 0;
            CieB = 0;
            // Only the color-data flag follows the argument; judgement always starts off. The
            // parameterless constructor passes true.
            EnabledColorData = enabled;
            EnabledJudgement = false;
            ToleranceL = 0;
            ToleranceA = 0;
            ToleranceB = 0;
            ToleranceE = 0;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="byteArray">byte配列</param>
        public Fd75CertificationColorData(Byte[] byteArray)
        {
            // Fills the whole struct from the array in one step. The defaults of the other
            // constructor do not apply, and MarshallingHelper.BytesToStruct decides how a null or
            // short array is handled.
            AsByteArray = byteArray;
        }

        /// <summary>
        /// バイト配列
        /// </summary>
        public Byte[] AsByteArray
        {
            get
            {
                // Builds a new array from the current struct on each read, so property edits made
                // after construction appear in the next read.
                return MarshallingHelper.StructToBytes(diCertificationColorData);
            }
            set
            {
                // Overwrites every field at once, including the name bytes and both enum fields.
                diCertificationColorData = MarshallingHelper.BytesToStruct<DiCertificationColordata>(value);
            }
        }

        /// <summary>
        /// 色データ名
        /// </summary>
        public unsafe String ColorDataName
        {
            get
            {
                // The char buffer is one longer than the decoded length and starts zeroed, so
                // index 8 always holds a zero. new string(char*) stops at the first zero char, so
                // bytes 'A','B','C',0 give "ABC".
                fixed (char* charArray = new char[ColorDataNameLength + 1])
                {
                    // Pins the fixed buffer inside the struct field so that its address can be
                    // passed to the encoder.
                    fixed (byte* byteArray = diCertificationColorData.ColorDataName)
                    {
                        // Decodes exactly 8 bytes. Encoding.ASCII turns bytes above 0x7F into '?',
                        // and zero bytes become zero chars that end the string.
                        Encoding.ASCII.GetChars(byteArray, ColorDataNameLength, charArray, ColorDataNameLength);
                        return new string(charArray);
                    }
                }
            }
            set
            {
                // Limits the name to 8 characters; for example, "ABCDEFGHIJ" is stored as
                // "ABCDEFGH". A null value throws here when value.Length is read.
                int length = value.Length > ColorDataNameLength ? ColorDataNameLength : value.Length;
                fixed (char* charArray = value)
                {
                    fixed (byte* byteArray = diCertificationColorData.ColorDataName)
                    {
                        // Clears bytes 0 to 8 first, so a shorter new name leaves no tail of the
                        // old one and byte 8 is a zero terminator. Byte 9 keeps its previous
                        // value.
                        for (int i = 0; i < ColorDataNameLength + 1; i++)
                        {
                            *(byteArray + i) = (byte)0;
                        }
                        // Encodes length chars into a 9-byte window. ASCII writes one byte per
                        // char, so at most 8 bytes are written and byte 8 stays zero. Chars
                        // outside ASCII are stored as '?'.
                        Encoding.ASCII.GetBytes(charArray, length, byteArray, ColorDataNameLength + 1);
                    }
                }
            }
        }
        /// <summary>
        /// １番目の色データ
        /// </summary>
        public float CieL
        {
            get
            {
                // The L*, a* and b* values are returned exactly as stored; neither getter nor
                // setter checks their range.
                return diCertificationColorData.CieL;
            }
            set
            {
                diCertificationColorData.CieL = value;
            }
        }

        /// <summary>
        /// ２番目の色データ
        /// </summary>
        public float CieA
        {
            get
            {
                return diCertificationColorData.CieA;
            }
            set
            {
                diCertificationColorData.CieA = value;
            }
        }

        /// <summary>
        /// ３番目の色データ
        /// </summary>
        public float CieB
        {
            get
            {
                return diCertificationColorData.CieB;
            }
            set
            {
                diCertificationColorData.CieB = value;
            }
        }

        /// <summary>
        /// 色データ有効
        /// </summary>
        public bool EnabledColorData
        {
            get
            {
                // Returns true only for ENABLE_COLORDATA. Any other stored value, including bytes
                // that match neither member, reads as false.
                return diCertificationColorData.EnabledColorData == DI_ENABLED_COLORDATA.ENABLE_COLORDATA;
            }
            set
            {
                // Writes one of the two enum members, so a value set here reads back the same
                // through the getter.
                diCertificationColorData.EnabledColorData = (value ? DI_ENABLED_COLORDATA.ENABLE_COLORDATA : DI_ENABLED_COLORDATA.DISABLE_COLORDATA);
            }
        }

        /// <summary>
        /// L*基準値
        /// </summary>
        public float ToleranceL
        {
            get
            {
                // Reads DL. ToleranceL and the DL field name refer to the same stored value, and
                // the other three tolerances follow the same pattern.
                return diCertificationColorData.DL;
            }
            set
            {
                diCertificationColorData.DL = value;
            }
        }

        /// <summary>
        /// a*基準値
        /// </summary>
        public float ToleranceA
        {
            get
            {
                return diCertificationColorData.DA;
            }
            set
            {
                diCertificationColorData.DA = value;
            }
        }

        /// <summary>
        /// b*基準値
        /// </summary>
        public float ToleranceB
        {
            get
            {
                return diCertificationColorData.DB;
            }
            set
            {
                diCertificationColorData.DB = value;
            }
        }

        /// <summary>
        /// ΔE*基準値
        /// </summary>
        public float ToleranceE
        {
            get
            {
                return diCertificationColorData.DE;
            }
            set
            {
                // As with the other tolerances, the value is written without any check, so a
                // negative or zero ΔE is stored as given.
                diCertificationColorData.DE = value;
            }
        }

        /// <summary>
        /// 簡易合否判定を行うかどうか
        /// </summary>
        public bool EnabledJudgement
        {
            get
            {
                // Follows the same rule as EnabledColorData: true only when the stored value
                // equals CERTIFICATION_JUDGEMENT_ON.
                return diCertificationColorData.EnabledJudgement == DI_CERTIFICATION_JUDGEMENT.CERTIFICATION_JUDGEMENT_ON;
            }
            set
            {
                // Maps the bool onto exactly one of the two judgement members, so any unrecognized
                // value read from bytes is replaced.
                diCertificationColorData.EnabledJudgement = (value ? DI_CERTIFICATION_JUDGEMENT.CERTIFICATION_JUDGEMENT_ON : DI_CERTIFICATION_JUDGEMENT.CERTIFICATION_JUDGEMENT_OFF);
            }
        }
    }
}

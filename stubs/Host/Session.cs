// Stands in for the Android head's screen (MainActivity with the Xamarin.Forms renderers): a text
// renderer of the current page, driven by commands, one a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Ponto_Digital_GPS.Host
{
    public partial class HostSession
    {
        public readonly MainLoop Loop = new MainLoop();
        public bool Closed;
        readonly TextWriter saida;
        readonly List<object> dialogos = new List<object>();   // open alerts, action sheets, prompts
        readonly Dictionary<string, Element> nomes = new Dictionary<string, Element>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<Element, string> nomeDe = new Dictionary<Element, string>();
        readonly Dictionary<string, (object lista, int indice, object item, BindableObject celula)> itens = new Dictionary<string, (object, int, object, BindableObject)>(StringComparer.OrdinalIgnoreCase);
        Page paginaAtual, raizAtual;
        public static HostSession Current;

        public HostSession(TextWriter saida) { Current?.Parar(); this.saida = saida; Current = this; }

        /// <summary>A new session (a test's) takes the screen: this one stops answering dialogs.</summary>
        void Parar()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
            MessagingCenter.Unsubscribe<Page, bool>(this, Page.BusySetSignalName);
        }

        public void Print(string linha) { lock (saida) saida.WriteLine(linha); }

        /// <summary>MainActivity.OnCreate: Forms.Init, the platform services, LoadApplication.</summary>
        public void Start(Func<Application> criarApp)
        {
            SynchronizationContext.SetSynchronizationContext(Loop);
            Loop.OnError = e => Print("[erro] " + e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
            Device.PlatformServices = new PlatformServices(Loop, Print, () => { Closed = true; Print("[app encerrado]"); });
            Ticker.SetDefault(null);   // animations (RotateTo...) tick on this session's loop, not an earlier one's
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            RegisterStandIns();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (p, a) =>
            { dialogos.Add(a); Print($"[alerta] {a.Title} | {a.Message} [{a.Accept}{(a.Accept != null ? "/" : "")}{a.Cancel}]"); });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (p, a) =>
            { dialogos.Add(a); Print($"[opções] {a.Title}: {string.Join(" | ", a.Buttons ?? new string[0])} [{a.Destruction}{(a.Destruction != null ? "/" : "")}{a.Cancel}]"); });
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (p, a) =>
            { dialogos.Add(a); Print($"[pergunta] {a.Title} | {a.Message} ({a.InitialValue ?? a.Placeholder}) [{a.Accept}/{a.Cancel}]"); });
            MessagingCenter.Subscribe<Page, bool>(this, Page.BusySetSignalName, (p, b) => { if (b) Print("[ocupado]"); });
            var app = criarApp();
            Application.Current = app;
            app.SendStart();
            Settle();
        }

        void Settle()
        {
            for (int i = 0; i < 20; i++)
            {
                Loop.Settle();
                if (!Refresh()) break;
            }
        }

        /// <summary>Finds the page on screen; a new one is made platform-enabled (pending alerts flow) and announced.</summary>
        bool Refresh()
        {
            // Appearing/Disappearing as the renderers send them (Shell sends its own; the calls are idempotent).
            var raiz = Application.Current.MainPage;
            if (raiz != raizAtual) { raizAtual?.SendDisappearing(); raizAtual = raiz; raiz?.SendAppearing(); }
            var p = Top();
            if (p == null || p == paginaAtual) return false;
            paginaAtual?.SendDisappearing();
            paginaAtual = p;
            Print($"[tela] {p.GetType().Name} \"{p.Title}\"");
            p.SendAppearing();
            for (Element e = p; e != null; e = e.Parent) if (e is VisualElement ve) ve.IsPlatformEnabled = true;
            if (Application.Current.MainPage != null) Application.Current.MainPage.IsPlatformEnabled = true;
            return true;
        }

        public static Page Top()
        {
            var raiz = Application.Current?.MainPage;
            if (raiz == null) return null;
            var modais = raiz.Navigation.ModalStack;
            return Inner(modais.Count > 0 ? modais[modais.Count - 1] : raiz);
        }

        static Page Inner(Page p)
        {
            switch (p)
            {
                case Shell s:
                    if (s.CurrentItem?.CurrentItem?.CurrentItem is IShellContentController c) c.GetOrCreateContent();
                    var m = s.Navigation.ModalStack;
                    return m.Count > 0 ? Inner(m[m.Count - 1]) : (s.CurrentPage == null ? s : Inner(s.CurrentPage));
                case NavigationPage n: return n.CurrentPage == null ? n : Inner(n.CurrentPage);
                case TabbedPage t: return t.CurrentPage == null ? t : Inner(t.CurrentPage);
                case FlyoutPage f: return f.IsPresented || f.Detail == null ? f.Flyout : Inner(f.Detail);
                default: return p;
            }
        }

        /// <summary>Runs one command line; returns false on `quit` or once the app closed itself.</summary>
        public bool Run(string linha)
        {
            linha = (linha ?? "").Trim();
            if (linha == "" || linha.StartsWith("#")) return !Closed;
            int sp = linha.IndexOf(' ');
            string cmd = (sp < 0 ? linha : linha.Substring(0, sp)).ToLowerInvariant(), resto = sp < 0 ? "" : linha.Substring(sp + 1).Trim();
            string nome = resto.Split(' ')[0], valor = resto.Length > nome.Length ? resto.Substring(nome.Length + 1).Trim() : "";
            Print("> " + linha);
            try
            {
                switch (cmd)
                {
                    case "quit": Closed = true; return false;
                    case "show": Show(); break;
                    case "wait": Loop.Pump(TimeSpan.FromSeconds(double.Parse(resto, CultureInfo.InvariantCulture))); break;
                    case "answer": Answer(sp < 0 ? null : resto); break;
                    case "back": Back(); break;
                    case "menu": Menu(null); break;
                    case "go": Menu(resto); break;
                    case "tap": Tap(resto); break;
                    case "type": Type(nome, valor); break;
                    case "toggle": Toggle(nome); break;
                    case "pick": Pick(nome, valor); break;
                    case "select": Select(nome, valor); break;
                    case "date": Find<DatePicker>(nome).Date = DateTime.ParseExact(valor, "dd/MM/yyyy", CultureInfo.InvariantCulture); break;
                    case "time": Find<TimePicker>(nome).Time = TimeSpan.ParseExact(valor, @"hh\:mm", CultureInfo.InvariantCulture); break;
                    case "scan": case "nfc": case "finger": case "photo": DeviceInput(cmd, resto); break;
                    default: Print("[?] comando desconhecido: " + cmd); break;
                }
            }
            catch (Exception e) { Print("[falhou] " + (e is TargetInvocationException t ? t.InnerException : e).Message); }
            Settle();
            return !Closed;
        }

        /// <summary>Runs every line of a script; returns what was printed when the writer is a StringWriter.</summary>
        public void RunAll(TextReader entrada)
        {
            string l;
            while ((l = entrada.ReadLine()) != null) if (!Run(l)) break;
        }

        // ---------- rendering ----------

        void Show()
        {
            var p = Top();
            Print($"== {p.GetType().Name} \"{p.Title}\"");
            foreach (var t in p.ToolbarItems) Print($"  [toolbar] {t.Text}");
            Walk(p, "  ", true, "");
        }

        /// <summary>Walks the visible elements in layout order, noting names (and printing when asked).</summary>
        void Walk(Element e, string recuo, bool imprimir, string sufixo)
        {
            if (e is VisualElement ve && !ve.IsVisible) return;
            Names(e, sufixo);
            if (nomeDe.TryGetValue(e, out var nm)) nomes[nm] = e;
            else if (e is ImageButton ib && Src(ib.Source) is string img) nomes.TryAdd(img + sufixo, e);   // unnamed: by its image (icon_mais.png[1])
            else if (e is Button bt && sufixo != "" && !string.IsNullOrWhiteSpace(bt.Text)) nomes.TryAdd(bt.Text.Trim() + sufixo, e);   // unnamed in a list item: by its text (Selecionar[0])
            string d = Describe(e);
            if (d != null && imprimir)
                Print(recuo + (nomeDe.TryGetValue(e, out var n) ? "#" + n + " " : "") + d + (e is VisualElement v && !v.IsEnabled && !(e is Label) ? " (desabilitado)" : ""));
            if (e is ItemsView || e is ListView) { Items(e, recuo + "  ", imprimir); return; }
            IEnumerable<Element> filhos = ((IElementController)e).LogicalChildren;
            if (e is Grid) filhos = filhos.OrderBy(c => Grid.GetRow(c)).ThenBy(c => Grid.GetColumn(c)).ToList();
            foreach (var c in filhos.ToList()) if (c is VisualElement || c is Cell) Walk(c, recuo, imprimir, sufixo);
        }

        /// <summary>x:Name'd elements: the name scopes met on the way, and the fields of the app's own classes.</summary>
        void Names(Element e, string sufixo)
        {
            void Add(string n, object o) { if (o is Element el && !nomeDe.ContainsKey(el)) nomeDe[el] = n + sufixo; }
            if (NameScope.GetNameScope(e) is NameScope ns && CampoNomes?.GetValue(ns) is Dictionary<string, object> d)
                foreach (var kv in d) Add(kv.Key, kv.Value);
            for (var t = e.GetType(); t != null && t.Assembly != typeof(Element).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(Element).IsAssignableFrom(f.FieldType) && !f.Name.Contains("<")) Add(f.Name, f.GetValue(e));
            if (!string.IsNullOrEmpty(e.StyleId)) Add(e.StyleId, e);   // named in code (pages and cards built without XAML)
        }

        static readonly FieldInfo CampoNomes = typeof(NameScope).GetField("_names", BindingFlags.NonPublic | BindingFlags.Instance);

        static string Txt(string s) => "\"" + (s ?? "").Replace("\r", "").Replace("\n", "\\n") + "\"";
        static string Src(ImageSource s) => s switch
        {
            FileImageSource f => f.File, UriImageSource u => u.Uri?.ToString(), FontImageSource f => "fonte " + f.Glyph,
            null => "(nenhuma)", _ => "(" + s.GetType().Name + ")"
        };

        string Describe(Element e)
        {
            string tipo = e.GetType().Name;
            switch (e)
            {
                case Label l: return $"Label {Txt(l.FormattedText?.ToString() ?? TextTransformUtilites.GetTransformedText(l.Text, l.TextTransform))}";
                case Entry x: return $"Entry {Txt(x.Text)}" + (string.IsNullOrEmpty(x.Text) && x.Placeholder != null ? $" ({x.Placeholder})" : "") + (x.IsPassword ? " (senha)" : "") + (x.IsReadOnly ? " (somente leitura)" : "");
                case Editor x: return $"Editor {Txt(x.Text)}" + (string.IsNullOrEmpty(x.Text) && x.Placeholder != null ? $" ({x.Placeholder})" : "");
                case SearchBar x: return $"SearchBar {Txt(x.Text)}";
                case Button b: return $"Button [{TextTransformUtilites.GetTransformedText(b.Text, b.TextTransform)}]";
                case ImageButton b: return $"ImageButton [{Src(b.Source)}]";
                case Switch s: return $"Switch {(s.IsToggled ? "ligado" : "desligado")}";
                case CheckBox c: return $"CheckBox [{(c.IsChecked ? "x" : " ")}]";
                case RadioButton r: return $"RadioButton ({(r.IsChecked ? "o" : " ")}) {r.Content}";
                case Picker p: return $"Picker {Txt(p.Title)} = {(p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? Txt(p.Items[p.SelectedIndex]) : "(nenhum)")} {{{string.Join(" | ", p.Items.Select((s, i) => i + ":" + s))}}}";
                case DatePicker d: return $"DatePicker {d.Date:dd/MM/yyyy}";
                case TimePicker t: return $"TimePicker {t.Time:hh\\:mm}";
                case Image i: return $"Image {Src(i.Source)}";
                case Stepper s: return $"Stepper {s.Value}";
                case Slider s: return $"Slider {s.Value}";
                case ProgressBar b: return $"ProgressBar {b.Progress:P0}";
                case ActivityIndicator a: return a.IsRunning ? "ActivityIndicator (carregando)" : null;
                case WebView w: return "WebView " + (w.Source is UrlWebViewSource u ? u.Url : w.Source is HtmlWebViewSource h ? $"html ({h.Html?.Length ?? 0} caracteres)" : "");
                case ItemsView _: case ListView _: return tipo;
                case TextCell c: return $"{Txt(c.Text)} {Txt(c.Detail)}";
            }
            if (e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) return tipo + " (toque)";
            // other controls (plugins' views such as the barcode scanner) are named by their type
            return e is View && !(e is Layout) && e.GetType().Assembly != typeof(View).Assembly ? tipo : null;
        }

        /// <summary>The items of a CollectionView/ListView, each made through its own DataTemplate with the item as BindingContext.</summary>
        void Items(Element lista, string recuo, bool imprimir)
        {
            string nomeLista = nomeDe.TryGetValue(lista, out var nl) ? nl : null;
            IEnumerable fonte = lista is ItemsView iv ? iv.ItemsSource : ((ListView)lista).ItemsSource;
            bool grupos = lista is GroupableItemsView g ? g.IsGrouped : lista is ListView lv && lv.IsGroupingEnabled;
            var template = lista is ItemsView iv2 ? iv2.ItemTemplate : ((ListView)lista).ItemTemplate;
            int i = 0, gi = 0;
            foreach (var grupo in fonte?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                var membros = grupos && grupo is IEnumerable en && !(grupo is string) ? en.Cast<object>() : new[] { grupo };
                int ii = 0;
                foreach (var item in membros)
                {
                    var t = template is DataTemplateSelector sel ? sel.SelectTemplate(item, lista) : template;
                    var conteudo = t?.CreateContent() as BindableObject;
                    if (conteudo is Element el) { el.BindingContext = item; el.Parent = lista; }
                    var chave = $"{nomeLista}[{i}]";
                    if (nomeLista != null) itens[chave] = (lista, grupos ? gi * 100000 + ii : i, item, conteudo);
                    if (imprimir) Print(recuo + $"[{i}]" + (conteudo == null ? " " + item : conteudo is TextCell tc ? $" {Txt(tc.Text)} {Txt(tc.Detail)}" : ""));
                    if (conteudo is Element ce) Names(ce, $"[{i}]");
                    var raiz = conteudo is ViewCell vc ? vc.View : conteudo as View;
                    if (raiz != null) Walk(raiz, recuo + "  ", imprimir, $"[{i}]");
                    i++; ii++;
                }
                gi++;
            }
            if (imprimir && i == 0) Print(recuo + "(vazia)");
        }

        // ---------- commands ----------

        void Map()
        {
            nomes.Clear(); nomeDe.Clear(); itens.Clear();
            Walk(Top(), "", false, "");
        }

        T Find<T>(string nome) where T : class
        {
            Map();
            if (nomes.TryGetValue(nome, out var e)) return e as T ?? throw new InvalidOperationException($"{nome} é {e.GetType().Name}, não {typeof(T).Name}");
            throw new InvalidOperationException("não encontrado na tela: " + nome);
        }

        void Tap(string alvo)
        {
            Map();
            var p = Top();
            var el = nomes.TryGetValue(alvo, out var e) ? e : null;
            if (el == null)
            {
                var ti = p.ToolbarItems.FirstOrDefault(t => string.Equals(t.Text, alvo, StringComparison.OrdinalIgnoreCase));
                if (ti != null) { ((IMenuItemController)ti).Activate(); return; }
                el = nomes.Values.Concat(Visible(p)).OfType<Button>().FirstOrDefault(b => string.Equals(b.Text?.Trim(), alvo, StringComparison.OrdinalIgnoreCase));
                el ??= Visible(p).OfType<View>().FirstOrDefault(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any()
                        && Visible(v).OfType<Label>().Any(l => string.Equals(l.Text, alvo, StringComparison.OrdinalIgnoreCase)));
            }
            if (el == null) throw new InvalidOperationException("não encontrado na tela: " + alvo);
            // A disabled element makes the tap fail, and Run prints the failure. On Android, a
            // touch on a disabled view is simply ignored.
            if (el is VisualElement ve && !ve.IsEnabled) throw new InvalidOperationException(alvo + " está desabilitado");
            switch (el)
            {
                // Only Clicked (and the button's Command) is raised here. A finger press on
                // Android also sends Pressed and then Released around the click.
                case Button b: b.SendClicked(); break;
                case ImageButton ib: ib.SendClicked(); break;
                case View v when v.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    foreach (var g in v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) g.SendTapped(v);
                    break;
                case CheckBox _: case Switch _: Toggle(alvo); break;
                case RadioButton r: r.IsChecked = true; break;
                // Tapping an Entry here raises Completed. On Android, a tap on an Entry only
                // focuses it and opens the keyboard.
                case Entry x: x.SendCompleted(); break;
                default: throw new InvalidOperationException(alvo + " não recebe toque");
            }
        }

        IEnumerable<Element> Visible(Element e)
        {
            if (e is VisualElement v && !v.IsVisible) yield break;
            yield return e;
            foreach (var c in ((IElementController)e).LogicalChildren.ToList())
                foreach (var x in Visible(c)) yield return x;
        }

        /// <summary>Types TEXT and presses Enter (Completed).</summary>
        void Type(string nome, string texto)
        {
            var e = Find<Element>(nome);
            switch (e)
            {
                // Text is set in one assignment, so TextChanged fires once with the whole text.
                // Typing on Android's keyboard raises it at each keystroke. Completed is then
                // always sent, while on Android it comes only when the user presses the keyboard's
                // action key.
                case Entry x: x.Text = texto; x.SendCompleted(); break;
                case Editor x: x.Text = texto; x.SendCompleted(); break;
                case SearchBar x: x.Text = texto; x.OnSearchButtonPressed(); break;
                default: throw new InvalidOperationException(nome + " não recebe texto");
            }
        }

        void Toggle(string nome)
        {
            switch (Find<Element>(nome))
            {
                case Switch s: s.IsToggled = !s.IsToggled; break;
                case CheckBox c: c.IsChecked = !c.IsChecked; break;
                case RadioButton r: r.IsChecked = true; break;
                default: throw new InvalidOperationException(nome + " não é Switch/CheckBox/RadioButton");
            }
        }

        void Pick(string nome, string valor)
        {
            var p = Find<Picker>(nome);
            int i = p.Items.IndexOf(p.Items.FirstOrDefault(s => string.Equals(s, valor, StringComparison.OrdinalIgnoreCase)));
            if (i < 0 && !int.TryParse(valor, out i)) throw new InvalidOperationException("item não existe: " + valor);
            if (i < 0 || i >= p.Items.Count) throw new InvalidOperationException("índice fora da lista: " + i);
            p.SelectedIndex = i;
        }

        /// <summary>Taps list item INDEX: selection (SelectedItem) and, in a ListView, ItemTapped.</summary>
        void Select(string nome, string valor)
        {
            Map();
            if (!itens.TryGetValue($"{nome}[{valor}]", out var it)) throw new InvalidOperationException($"item não encontrado: {nome}[{valor}]");
            switch (it.lista)
            {
                case ListView lv:
                    var cel = it.celula as Cell ?? new TextCell { BindingContext = it.item };
                    if (lv.IsGroupingEnabled) lv.NotifyRowTapped(it.indice / 100000, it.indice % 100000, cel);
                    else lv.NotifyRowTapped(it.indice, cel);
                    break;
                case SelectableItemsView cv when cv.SelectionMode != SelectionMode.None:
                    if (cv.SelectionMode == SelectionMode.Multiple) cv.SelectedItems.Add(it.item); else cv.SelectedItem = it.item;
                    break;
                default:   // no selection: the tap reaches the item's own gesture
                    var raiz = it.celula as View;
                    var g = raiz?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                    if (g == null || g.Count == 0) throw new InvalidOperationException(nome + " não tem seleção nem toque no item");
                    foreach (var t in g) t.SendTapped(raiz);
                    break;
            }
        }

        void Answer(string texto)
        {
            if (dialogos.Count == 0) { AnswerOther(texto); return; }
            var d = dialogos[0];
            dialogos.RemoveAt(0);
            bool Igual(string a) => a != null && string.Equals(a, texto, StringComparison.OrdinalIgnoreCase);
            switch (d)
            {
                // An Android alert closes only through its shown buttons. Here "ok", "sim" or
                // "yes" also accept, unless that word is the Cancel text. For example, with Accept
                // "Confirmar" and Cancel "Cancelar", `answer sim` gives true, while `answer
                // Cancelar` or any other word gives false. An alert with no Accept always gives
                // false.
                case AlertArguments a: a.SetResult(a.Accept != null && (Igual(a.Accept) || texto != null && !Igual(a.Cancel) && texto.ToLowerInvariant() is "ok" or "sim" or "yes")); break;
                case ActionSheetArguments s:
                    var botoes = (s.Buttons ?? new string[0]).ToList();
                    string r = botoes.FirstOrDefault(Igual) ?? (Igual(s.Destruction) ? s.Destruction : null);
                    // Besides matching a button's text, a number picks a button by its position:
                    // `answer 1` on buttons A | B gives "B". A number that is out of range, or any
                    // other unmatched text, answers with the Cancel text.
                    if (r == null && int.TryParse(texto, out int i) && i >= 0 && i < botoes.Count) r = botoes[i];
                    s.SetResult(r ?? s.Cancel);
                    break;
                case PromptArguments p: p.SetResult(texto); break;
            }
        }

        void Back()
        {
            // As the Android platform does: the top modal (or the root) is asked first, then the modal is popped.
            var raiz = Application.Current.MainPage;
            var modais = raiz.Navigation.ModalStack;
            if (modais.Count > 0)
            {
                if (!modais[modais.Count - 1].SendBackButtonPressed()) raiz.Navigation.PopModalAsync();
                return;
            }
            if (raiz.SendBackButtonPressed()) return;
            Print("[voltar] nada a voltar: o aplicativo iria para o segundo plano");
        }

        /// <summary>`menu` lists the visible flyout items; `go TITLE` switches Shell.CurrentItem.</summary>
        void Menu(string titulo)
        {
            if (!(Application.Current.MainPage is Shell s)) throw new InvalidOperationException("sem menu (não é Shell)");
            var itensMenu = s.Items.Where(i => !(i is TabBar) && i.IsVisible && Shell.GetFlyoutItemIsVisible(i)).ToList();
            if (titulo == null)
            {
                foreach (var i in itensMenu) Print($"  {(i == s.CurrentItem ? "*" : "-")} {i.Title}");
                return;
            }
            var alvo = itensMenu.FirstOrDefault(i => string.Equals(i.Title, titulo, StringComparison.OrdinalIgnoreCase))
                ?? throw new InvalidOperationException("item de menu não visível: " + titulo);
            if (alvo.GetType().GetProperty("MenuItem")?.GetValue(alvo) is IMenuItemController mi) mi.Activate(); else s.CurrentItem = alvo;
            s.FlyoutIsPresented = false;
        }
    }
}

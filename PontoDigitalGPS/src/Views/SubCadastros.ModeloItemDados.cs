/*
 * Builds the card for one record in the record-view list. The card shows the item's code, its
 * description and two values, each with a caption, plus save and delete buttons. Both buttons take
 * their commands from the nearest ancestor whose BindingContext is a SubCadastrosViewModel, and
 * each button passes its own item as the command parameter.
 */
using Xamarin.Forms;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;

namespace Ponto_Digital_GPS.Views
{
	public partial class SubCadastros : ContentPage
	{
		private sealed partial class ItemSubCadastroTemplate
		{
			/// <summary>
			/// Each call creates a new Frame tree, so every list item gets its own controls.
			/// CreateListaDadosItemTemplate creates a new ItemSubCadastroTemplate for each call.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var root = new Frame
				{
					BackgroundColor = Color.White,
					CornerRadius = 20f,
					BorderColor = Color.DarkBlue
				};

				var stack = new StackLayout();

				var cmdSalvarAlteracoes = new Button
				{
					StyleId = "CmdSalvarAlteracoes",
					CornerRadius = 20,
					BackgroundColor = Color.DarkGreen,
					Margin = new Thickness(5),
					FontSize = 12,
					Text = "Salvar Alterações",
					TextTransform = TextTransform.Uppercase
				};

				// The save button is registered under its StyleId in a name scope attached to the
				// card root, so a FindByName lookup on that root returns it.
				var scope = new Xamarin.Forms.Internals.NameScope();
				Xamarin.Forms.Internals.NameScope.SetNameScope(root, scope);
				((Xamarin.Forms.Internals.INameScope)scope).RegisterName("CmdSalvarAlteracoes", cmdSalvarAlteracoes);

				// The frame starts hidden and this method never shows it, so the save button stays
				// out of view unless other code sets IsVisible.
				var saveFrame = new Frame
				{
					IsVisible = false,
					Padding = new Thickness(2),
					CornerRadius = 20f,
					Margin = new Thickness(5),
					BackgroundColor = Color.LightBlue
				};

				// Inside an item template the BindingContext is the item, so the command is found
				// by walking up to the ancestor whose context is a SubCadastrosViewModel. The "."
				// parameter hands the whole item to that command.
				cmdSalvarAlteracoes.SetBinding(Button.CommandProperty, new Binding("SalvarSubCadastrosTapped",
					source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(SubCadastrosViewModel))));
				cmdSalvarAlteracoes.SetBinding(Button.CommandParameterProperty, ".");

				var saveGrid = new Grid();
				saveGrid.Children.Add(cmdSalvarAlteracoes);
				saveFrame.Content = saveGrid;
				stack.Children.Add(saveFrame);

				var codeRow = new StackLayout { Orientation = StackOrientation.Horizontal };
				var codeCaption = new Label
				{
					Text = "Código Interno: ",
					FontSize = 12,
					TextColor = Color.Black
				};
				codeRow.Children.Add(codeCaption);
				var codeLabel = new Label { Margin = new Thickness(5, 0, 0, 0) };
				// nameof only supplies the path string; the binding itself resolves against the
				// item.
				codeLabel.SetBinding(Label.TextProperty, nameof(ItemSubCadastros.codigo));
				codeRow.Children.Add(codeLabel);
				stack.Children.Add(codeRow);

				var descricaoCaption = new Label { TextColor = Color.Black };
				// No source is given, so this path is looked up on the item, not on the view
				// model, even though nameof points at a view-model property.
				descricaoCaption.SetBinding(Label.TextProperty, nameof(SubCadastrosViewModel.StringCampoDescricao));
				stack.Children.Add(descricaoCaption);

				var descricaoEntry = new Entry();
				// Entry.Text binds two-way by default, so edits here write back into the item's
				// descricao, and likewise for valor and valor2 below.
				descricaoEntry.SetBinding(Entry.TextProperty, nameof(ItemSubCadastros.descricao));
				stack.Children.Add(descricaoEntry);

				var valor01Caption = new Label { TextColor = Color.Black };
				valor01Caption.SetBinding(Label.TextProperty, nameof(SubCadastrosViewModel.StringCampoValor01));
				stack.Children.Add(valor01Caption);

				var valorEntry = new Entry();
				valorEntry.SetBinding(Entry.TextProperty, nameof(ItemSubCadastros.valor));
				stack.Children.Add(valorEntry);

				var valor02Caption = new Label { TextColor = Color.Black };
				valor02Caption.SetBinding(Label.TextProperty, nameof(SubCadastrosViewModel.StringCampoValor02));
				stack.Children.Add(valor02Caption);

				var valor2Entry = new Entry();
				valor2Entry.SetBinding(Entry.TextProperty, nameof(ItemSubCadastros.valor2));
				stack.Children.Add(valor2Entry);

				var deleteFrame = new Frame
				{
					Padding = new Thickness(2),
					CornerRadius = 20f,
					Margin = new Thickness(5),
					BackgroundColor = Color.LightBlue
				};

				var deleteButton = new Button
				{
					CornerRadius = 20,
					Margin = new Thickness(5),
					BackgroundColor = Color.Salmon,
					FontSize = 12,
					Text = "Excluir Cadastro",
					TextTransform = TextTransform.Uppercase
				};
				Grid.SetColumn(deleteButton, 0);
				// Same ancestor lookup as the save button, also passing the item, so the view
				// model's delete command receives the record the card shows.
				deleteButton.SetBinding(Button.CommandProperty, new Binding("ExcluirSubCadastrosTapped",
					source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(SubCadastrosViewModel))));
				deleteButton.SetBinding(Button.CommandParameterProperty, ".");

				var deleteGrid = new Grid();
				deleteGrid.Children.Add(deleteButton);
				deleteFrame.Content = deleteGrid;
				stack.Children.Add(deleteFrame);

				root.Content = stack;
				return root;
			}
		}
	}
}

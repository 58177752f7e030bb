/*
 * Picks a data template per case list item, giving the add-case entry its own template and every
 * other item the general case template.
 */
using System.Windows;
using System.Windows.Controls;
using ViewModels.ViewModel.Project;

namespace Scage.Controls.Project;

public class CaseItemTemplateSelector : DataTemplateSelector
{
    public override DataTemplate? SelectTemplate(object item, DependencyObject container)
    {
        FrameworkElement? element = container as FrameworkElement;
        // FindResource searches the container's resources, then its ancestors' and the
        // application's, and throws if the key is missing.
        if (item is AddCase)
        {
            return element!.FindResource("AddCaseTemplate") as DataTemplate;
        }
        
        return element!.FindResource("CaseTemplate") as DataTemplate;
    }
}

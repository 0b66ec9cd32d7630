/*
 * Wraps a name getter and setter pair and an optional open command as a tree node with a child
 * collection. It raises a change notification only when the name really changes.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.ComponentModel;
using Microsoft.Practices.Composite.Presentation.Commands;
using Zaldato.CAL.Infrastructure.Interface;

namespace Zaldato.CAL.Infrastructure
{
	public class TreeItemPresenter : ISETreeItem, INotifyPropertyChanged
	{
		ObservableCollection<ISETreeItem> items = new ObservableCollection<ISETreeItem>();
		Func<string> nameGetFunk;
		Action<string> nameSetFunk;
		ICommand openView;
		object openViewParam;

		public TreeItemPresenter(Func<string> nameGetFunk, Action<string> nameSetFunk, ICommand openView, object openViewParam)
		{
			this.nameGetFunk = nameGetFunk;
			this.nameSetFunk = nameSetFunk;
			
			if(openView == null)
			{
				// With no command given, a command whose CanExecute is always false takes its
				// place, so OpenView is never null and the supplied parameter is discarded.
				this.openView = new DelegateCommand<Type>((parameter) => { }, (parameter) => { return false; });
				this.openViewParam = null;
			}
			else
			{
				this.openView = openView;
				this.openViewParam = openViewParam;
			}
		}

		#region ISETreeItem member

		public ObservableCollection<ISETreeItem> Items
		{
			get { return items; }
		}

		public string Name
		{
			get
			{
				// The name is not cached; each read calls the getter again.
				return nameGetFunk();
			}
			set
			{
				// A null setter makes Name read-only. Assigning the value the getter already
				// returns does nothing and raises no event.
				if(nameSetFunk == null || value == nameGetFunk())
					return;

				nameSetFunk(value);
					OnPropertyChanged("Name");
			}
		}

		public ICommand OpenView
		{
			get { return openView; }
		}

		public object OpenViewParam
		{
			get { return openViewParam; }
		}

		#endregion

		#region INotifyPropertyChanged Member

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			if(PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion
	}
}

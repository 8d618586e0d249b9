/*
 * Provides the row with a comment text field and a send button. The hint and button label come
 * from the view model. A click passes the feed item's entity and the typed text to the screen's
 * SendCommentButtonClicked.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using FitnessBandCore;
using bellalio;

namespace FitnessBandAndroid
{
	public class CommunityDetailSendCommentCell : RelativeLayout
	{
		private CommunityDetailViewModel _viewModel;
		private CommunityDetailScreen _viewController;
		private ProximaEditText _commentTextField;
		private ProximaButton _sendCommentButton;
		
		/// <summary>
		/// Both fields are set before Initialize, because Initialize and the click handler read the
		/// view model and the screen.
		/// </summary>
		public CommunityDetailSendCommentCell (Context context, CommunityDetailViewModel viewModel, CommunityDetailScreen vc) : base (context)
		{
			_viewModel = viewModel;
			_viewController = vc;
			Initialize (context);
		}
		
		public CommunityDetailSendCommentCell (Context context, IAttributeSet attrs) : base (context, attrs) 
		{
			this.Initialize (context);
		}
		
		public CommunityDetailSendCommentCell (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) 
		{		
			this.Initialize (context);
		}

		private void Initialize (Context context)
		{
			View ourView = View.Inflate (context, Resource.Layout.CommunityDetailSendCommentCell, this);

			this._commentTextField = ourView.FindViewById<ProximaEditText> (Resource.Id.CommentTextField);
			this._sendCommentButton = ourView.FindViewById<ProximaButton> (Resource.Id.SendCommentButton);
				// The placeholder and button text are taken from the view model when the cell is
				// inflated.
				_commentTextField.Hint = _viewModel.TextfieldPlaceholderText;
				_sendCommentButton.Text = _viewModel.SendButtonText;
			SetupCell ();
		}

		/// <summary>
		/// Sets up the cell.
		/// </summary>
		/// <param name="vm">View model.</param>
		public void SetupCell (CommunityDetailViewModel vm = null)
		{
			if (vm != null) {
				_viewModel = vm;
			}
			_sendCommentButton.Click += (sender, e) => {
				// The lambda reads _viewModel and the field's text when the click happens. A view
				// model passed later to SetupCell is therefore the one whose FeedItem is sent.
				_viewController.SendCommentButtonClicked(_viewModel.FeedItem.entity, _commentTextField.Text);
			};
		}
	}
}

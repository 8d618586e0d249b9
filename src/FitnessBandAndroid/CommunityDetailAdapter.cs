/*
 * Fills the community detail list with two fixed rows followed by one row per comment in the view
 * model. Position 0 is the item detail cell, position 1 the comment-entry cell, and every later
 * position is a comment cell. Each row builder reuses the recycled view only when its runtime type
 * matches exactly, and otherwise creates a new cell.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;
using FitnessBandCore;


namespace FitnessBandAndroid
{
    public class CommunityDetailAdapter : BaseAdapter
    {
        private Context _context;

        private CommunityDetailScreen _viewController;
        private CommunityDetailViewModel _viewModel;

        public CommunityDetailAdapter(BusinessLayer businessLayer, Context context, CommunityDetailScreen vc, CommunityDetailViewModel viewModel)
        {
            _context = context;
            _viewController = vc;
            _viewModel = viewModel;
        }

		public override int Count
		{
			// The two extra rows are the detail and send-comment cells, so with zero comments the
			// list still shows both.
			get { return _viewModel.Comments.Count + 2; }
		}

		public override Java.Lang.Object GetItem(int position)
		{
			return null;
		}

		public override long GetItemId(int position)
		{
			return 0;
		}

		

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			if (position == 0)
				return GetDetailCell(position, convertView, parent);
			if (position == 1)
				return GetSendCommentCell(position, convertView, parent);
			
			// Comments start at position 2, so position 2 maps to comment index 0 and position 5
			// to index 3.
			return GetCommentCell(position, convertView, parent);
		}

		private View GetDetailCell(int position, View convertView, ViewGroup parent)
		{
			CommunityDetailItemCell cadc;
			if (convertView == null || convertView.GetType() != typeof(CommunityDetailItemCell))
			{
				cadc = new CommunityDetailItemCell(_context, _viewModel);
			}
			else
			{
				cadc = (CommunityDetailItemCell)convertView;
			}
			return cadc;
		}

		private View GetSendCommentCell(int position, View convertView, ViewGroup parent)
		{
			CommunityDetailSendCommentCell cadc;
			if (convertView == null || convertView.GetType() != typeof(CommunityDetailSendCommentCell))
			{
				cadc = new CommunityDetailSendCommentCell(_context, _viewModel, _viewController);
			}
			else
			{
				cadc = (CommunityDetailSendCommentCell)convertView;
			}
			return cadc;
		}

		private View GetCommentCell(int position, View convertView, ViewGroup parent)
		{
			CommunityDetailCommentCell cadc;
			// An exact type comparison makes sure a recycled detail or send cell is never cast to
			// a comment cell here.
			if (convertView == null || convertView.GetType() != typeof(CommunityDetailCommentCell))
			{
                cadc = new CommunityDetailCommentCell(_context, _viewController, _viewModel, position - 2);
			}
			else
			{
				cadc = (CommunityDetailCommentCell)convertView;
                // A reused comment cell still shows its old comment, so it must be rebound to the
                // new index; the detail and send cells are returned unchanged.
                cadc.SetupCell(_viewController, position - 2);
			}
			return cadc;
		}

        public override bool IsEnabled(int position)
        {
            // Of all the rows, only the send-comment row can be tapped or selected.
            return position == 1 ? true : false;
        }
    }
}

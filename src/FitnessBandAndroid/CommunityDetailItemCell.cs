/*
 * Builds the header row of a community detail: a main image, a bold title, and four rows of icon,
 * label and formatted info, all read from CommunityDetailViewModel. Initialize inflates the layout
 * into the cell, looks up every child view, then starts SetupCell without awaiting it. Because of
 * that, the title and labels are filled only after the image bytes arrive. The four icons depend
 * on whether the feed item is a food item or a workout item, and for workouts the third icon is
 * nudged right.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

using bellalio;
using FitnessBandCore;
using Java.Lang;

namespace FitnessBandAndroid
{
	public class CommunityDetailItemCell : RelativeLayout
	{
		Context _context;
        CommunityDetailViewModel _viewModel;

        public CommunityDetailItemCell(Context context, CommunityDetailViewModel viewModel) : base(context)
        {
            // _viewModel has to be set before Initialize, because Initialize calls SetupCell,
            // which reads it.
            _viewModel = viewModel;
			Initialize(context);
		}

		public CommunityDetailItemCell(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize(context);
		}

		public CommunityDetailItemCell(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			Initialize(context);
		}

		private ImageView _detailItemImage;
		private ProximaTextView _titleLabel;

		private RelativeLayout _detailsLayout;
		private ImageView backgroundImage1, backgroundImage2, backgroundImage3, backgroundImage4;
		private ImageView img1, img2, img3, img4;
		private ProximaTextView _detailsLabel1, _detailsLabel2, _detailsLabel3, _detailsLabel4;
		private TextView _infoLabel1, _infoLabel2, _infoLabel3, _infoLabel4;


		void Initialize(Context context)
		{
			_context = context;
			// Passing this as the root attaches the inflated views as children of the cell, so the
			// lookups below search the cell's own content.
			var view = Inflate(context, Resource.Layout.CommunityDetailItemCell, this);

			_detailItemImage = view.FindViewById<ImageView>(Resource.Id.CommunityDetailItemCell_DetailItemImage);
			_titleLabel = view.FindViewById<ProximaTextView>(Resource.Id.CommunityDetailItemCell_DetailTitleLabel);

			_detailsLayout = view.FindViewById<RelativeLayout>(Resource.Id.CommunityDetailItemCell_details);

			backgroundImage1 = view.FindViewById<ImageView>(Resource.Id.CommunityDetailItemCell_backgroundImage_1);
			backgroundImage2 = view.FindViewById<ImageView>(Resource.Id.CommunityDetailItemCell_backgroundImage_2);
			backgroundImage3 = view.FindViewById<ImageView>(Resource.Id.CommunityDetailItemCell_backgroundImage_3);
			backgroundImage4 = view.FindViewById<ImageView>(Resource.Id.CommunityDetailItemCell_backgroundImage_4);

			img1 = view.FindViewById<ImageView>(Resource.Id.CommunityDetailItemCell_img1);
			img2 = view.FindViewById<ImageView>(Resource.Id.CommunityDetailItemCell_img2);
			img3 = view.FindViewById<ImageView>(Resource.Id.CommunityDetailItemCell_img3);
			img4 = view.FindViewById<ImageView>(Resource.Id.CommunityDetailItemCell_img4);

			_detailsLabel1 = view.FindViewById<ProximaTextView>(Resource.Id.CommunityDetailItemCell_detailsLabel_1);
			_detailsLabel2 = view.FindViewById<ProximaTextView>(Resource.Id.CommunityDetailItemCell_detailsLabel_2);
			_detailsLabel3 = view.FindViewById<ProximaTextView>(Resource.Id.CommunityDetailItemCell_detailsLabel_3);
			_detailsLabel4 = view.FindViewById<ProximaTextView>(Resource.Id.CommunityDetailItemCell_detailsLabel_4);

			_infoLabel1 = view.FindViewById<TextView>(Resource.Id.CommunityDetailItemCell_infoLabel_1);
			_infoLabel2 = view.FindViewById<TextView>(Resource.Id.CommunityDetailItemCell_infoLabel_2);
			_infoLabel3 = view.FindViewById<TextView>(Resource.Id.CommunityDetailItemCell_infoLabel_3);
			_infoLabel4 = view.FindViewById<TextView>(Resource.Id.CommunityDetailItemCell_infoLabel_4);

			// The returned task is not awaited. Execution comes back here at the first await that
			// has not finished, and the rest of the setup runs when the image bytes arrive.
			SetupCell();
		}

		async public System.Threading.Tasks.Task SetupCell()
		{
			byte[] bytes = await _viewModel.DetailImageBytes();
			// When no image bytes are returned, the WorkoutIcon drawable is shown instead.
			if (bytes == null)
			{
				_detailItemImage.SetImageResource(Resource.Drawable.WorkoutIcon);
			}
			else
			{
				var bitmap = ImageHelper.DecodeByteArrayCarefully(bytes, 0, bytes.Length, "NewsFeed");
				_detailItemImage.SetImageBitmap(bitmap);
			}
			_titleLabel.SetTypeface(null, TypefaceStyle.Bold);
			_titleLabel.Text = _viewModel.TitleLabel;

			// For any other item type the four icons keep whatever the layout defines.
			if (_viewModel.FeedItem.ItemType == ProfileHistoryResponse.Item.Type.FoodItem)
			{
				SetFoodImages();
			}
			else if (_viewModel.FeedItem.ItemType == ProfileHistoryResponse.Item.Type.WorkoutItem)
			{
				SetWorkoutImages();
			}

			_detailsLabel1.Text = _viewModel.DetailsLabel1;
			_detailsLabel2.Text = _viewModel.DetailsLabel2;
			_detailsLabel3.Text = _viewModel.DetailsLabel3;
			_detailsLabel4.Text = _viewModel.DetailsLabel4;

			// These casts require the view model's info values to be SpannableStringBuilder
			// instances; TextFormatted keeps their spans.
			_infoLabel1.TextFormatted = (SpannableStringBuilder)_viewModel.DetailsInfoLabel1;
			_infoLabel2.TextFormatted = (SpannableStringBuilder)_viewModel.DetailsInfoLabel2;
			_infoLabel3.TextFormatted = (SpannableStringBuilder)_viewModel.DetailsInfoLabel3;
			_infoLabel4.TextFormatted = (SpannableStringBuilder)_viewModel.DetailsInfoLabel4;
		}

		private void SetFoodImages()
		{
			img1.SetImageResource(Resource.Drawable.DetailCalorieIcon);
			img2.SetImageResource(Resource.Drawable.PortionIcon);
			img3.SetImageResource(Resource.Drawable.PlateIcon);
			img4.SetImageResource(Resource.Drawable.MealTimeIcon);
		}

		private void SetWorkoutImages()
		{
			img1.SetImageResource(Resource.Drawable.DetailTimeIcon);
			img2.SetImageResource(Resource.Drawable.DetailCalorieIcon);
			img3.SetImageResource(Resource.Drawable.SpeedIcon);
			img4.SetImageResource(Resource.Drawable.DetailDistanceIcon);

			// This changes the existing LayoutParams object in place and adds 2 dp to the left
			// margin the layout gave img3.
			var layoutParams = (LayoutParams)img3.LayoutParameters;
			layoutParams.LeftMargin += GetPixelsFromDp(2);
		}

		private int GetPixelsFromDp(int dp)
		{
			// Scales dp by the display density; for example, 2 dp at a density of 3.0 gives 6
			// pixels, and the int cast truncates any fraction.
			return (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, _context.Resources.DisplayMetrics);
		}
    }
}

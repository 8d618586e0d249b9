/*
 * Reads the daily activities reply token by token into DailyActivitiesResponse, without Json.NET
 * deserialization. Each HandleProperty finds the reader on a property name, reads the name, and
 * steps onto its value. It then stores a scalar through the base class's As* helpers or passes the
 * reader to a nested builder. The chain runs from the response to the seven category lists, then
 * to each Item, an Item's related entry, that entry's food, and on to its image and serving list.
 * A fresh builder is made for every nested value. Names no case matches go to
 * HandleUnusedProperty.
 */
namespace bellalio
{
    using System.Collections.Generic;

    using Newtonsoft.Json;

    public class DailyActivitiesResponseBuilder : JsonBuilder<DailyActivitiesResponse>
    {
        /// <summary>
        /// Handles the property.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="reader">The reader.</param>
        protected override void HandleProperty(
            DailyActivitiesResponse obj,
            JsonTextReader reader)
        {
            // Here reader.Value holds the property name. The Read after it moves onto the value
            // token, and every case reads from there, so a new case must start from the value, not
            // the name.
            string propertyName = (string)reader.Value;
            reader.Read();
            switch (propertyName)
            {
                // Each category key replaces its field with the list the list builder returns. If
                // the reply repeats a key, only its last list is kept.
                case "active":
                    obj.active = new DailyActivitiesListBuilder().Build(reader);
                    break;
                case "caloriesBurned":
                    obj.caloriesBurned = new DailyActivitiesListBuilder().Build(reader);
                    break;
                case "caloriesConsumed":
                    obj.caloriesConsumed = new DailyActivitiesListBuilder().Build(reader);
                    break;
                case "distance":
                    obj.distance = new DailyActivitiesListBuilder().Build(reader);
                    break;
                case "sleep":
                    obj.sleep = new DailyActivitiesListBuilder().Build(reader);
                    break;
                case "steps":
                    obj.steps = new DailyActivitiesListBuilder().Build(reader);
                    break;
                case "heartRate":
                    obj.heartRate = new DailyActivitiesListBuilder().Build(reader);
                    break;
                // An error key marks the reply failed, whatever came before it. A success key read
                // after it sets success again, so the field ends up as whichever of the two came
                // last.
                case "error":
                    obj.success = false;
                    obj.error = this.AsString(reader);
                    break;
                case "success":
                    // The direct cast needs a JSON boolean. A null or string value makes it throw
                    // instead of reading as false.
                    obj.success = (bool)reader.Value;
                    break;
                default:
                    this.HandleUnusedProperty(reader);
                    break;
            }
        }
    }

    public class DailyActivitiesListBuilder : JsonListBuilder<DailyActivitiesResponse.Item>
    {
        /// <summary>
        /// Handles the list item.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="reader">The reader.</param>
        protected override void HandleListItem(
            List<DailyActivitiesResponse.Item> obj,
            JsonTextReader reader)
        {
            // Each call builds one Item with a fresh DailyActivitiesItemBuilder and appends it, so
            // the list keeps the order in which the calls arrive.
            DailyActivitiesResponse.Item item = new DailyActivitiesItemBuilder().Build(reader);
            obj.Add(item);
        }
    }

    public class DailyActivitiesItemBuilder : JsonBuilder<DailyActivitiesResponse.Item>
    {
        /// <summary>
        /// Handles the property.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="reader">The reader.</param>
        protected override void HandleProperty(
            DailyActivitiesResponse.Item obj,
            JsonTextReader reader)
        {
            string propertyName = (string)reader.Value;
            reader.Read();
            switch (propertyName)
            {
                case "userId":
                    obj.userId = this.AsString(reader);
                    break;
                // The JsonConverter attribute on typeDetails only acts under Json.NET
                // deserialization. On this path the value comes through AsString.
                case "typeDetails":
                    obj.typeDetails = this.AsString(reader);
                    break;
                case "startTime":
                    obj.startTime = this.AsLong(reader);
                    break;
                case "endTime":
                    obj.endTime = this.AsLong(reader);
                    break;
                case "duration":
                    obj.duration = this.AsLong(reader);
                    break;
                // Only the underscored _id key fills id. A plain id key in an item falls to
                // HandleUnusedProperty, unlike in DailyActivitiesRelatedBuilder, which takes both.
                case "_id":
                    obj.id = this.AsString(reader);
                    break;
                case "relatedId":
                    obj.relatedId = this.AsString(reader);
                    break;
                // value goes into an int field through AsInt. The three times go into long fields
                // through AsLong.
                case "value":
                    obj.value = this.AsInt(reader);
                    break;
                case "type":
                    obj.type = this.AsString(reader);
                    break;
                // related is an object, filled field by field by DailyActivitiesRelatedBuilder.
                // relatedId above is read separately as a plain string.
                case "related":
                    obj.related = new DailyActivitiesRelatedBuilder().Build(reader);
                    break;
                default:
                    this.HandleUnusedProperty(reader);
                    break;
            }
        }
    }

    public class DailyActivitiesRelatedBuilder : JsonBuilder<DailyActivitiesResponse.Related>
    {
        /// <summary>
        /// Handles the property.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="reader">The reader.</param>
        protected override void HandleProperty(
            DailyActivitiesResponse.Related obj,
            JsonTextReader reader)
        {
            string propertyName = (string)reader.Value;
            reader.Read();
            switch (propertyName)
            {
                case "userId":
                    obj.userId = this.AsString(reader);
                    break;
                case "servingId":
                    obj.servingId = this.AsInt(reader);
                    break;
                case "meal":
                    obj.meal = this.AsString(reader);
                    break;
                // foodId and servingId are read as ints here. The nested food record keeps food_id
                // and serving_id as strings, so matching them needs a conversion.
                case "foodId":
                    obj.foodId = this.AsInt(reader);
                    break;
                case "date":
                    obj.date = this.AsString(reader);
                    break;
                // servings is read as a double, so a part portion such as 1.5 is kept. servingSize
                // is read as an int.
                case "servings":
                    obj.servings = this.AsDouble(reader);
                    break;
                case "timestamp":
                    obj.timestamp = this.AsString(reader);
                    break;
                case "servingSize":
                    obj.servingSize = this.AsInt(reader);
                    break;
                // Both spellings fill the same field. If a related object carries both, the one
                // read later wins.
                case "id":
                case "_id":
                    obj.id = this.AsString(reader);
                    break;
                case "food":
                    // food is built straight into the inner Food type, not FoodWrapper, because
                    // Related.food has that type. A FoodDetailResponse nests the same record one
                    // level deeper.
                    obj.food = new FoodDetailsResponseFoodItemBuilder().Build(reader);
                    break;
                default:
                    this.HandleUnusedProperty(reader);
                    break;
            }
        }
    }

    public class FoodDetailsResponseFoodItemBuilder : JsonBuilder<FoodDetailResponse.FoodWrapper.Food>
    {
        /// <summary>
        /// Handles the property.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="reader">The reader.</param>
        protected override void HandleProperty(
            FoodDetailResponse.FoodWrapper.Food obj,
            JsonTextReader reader)
        {
            // The keys are matched exactly as the snake_case names of Food's properties. A key
            // spelled differently goes to HandleUnusedProperty.
            string propertyName = (string)reader.Value;
            reader.Read();
            switch (propertyName)
            {
                case "brand_name":
                    obj.brand_name = this.AsString(reader);
                    break;
                case "food_id":
                    obj.food_id = this.AsString(reader);
                    break;
                case "food_name":
                    obj.food_name = this.AsString(reader);
                    break;
                case "food_type":
                    obj.food_type = this.AsString(reader);
                    break;
                case "food_url":
                    obj.food_url = this.AsString(reader);
                    break;
                // img and servings are objects, each handed to its own builder. servings in turn
                // holds the serving list under its serving key.
                case "img":
                    obj.img = new FoodDetailResponseImgBuilder().Build(reader);
                    break;
                case "servings":
                    obj.servings = new FoodDetailResponseServingWrapperBuilder().Build(reader);
                    break;
                default:
                    this.HandleUnusedProperty(reader);
                    break;
            }
        }
    }

    public class FoodDetailResponseImgBuilder : JsonBuilder<FoodDetailResponse.FoodWrapper.Food.Img>
    {
        /// <summary>
        /// Handles the property.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="reader">The reader.</param>
        protected override void HandleProperty(
            FoodDetailResponse.FoodWrapper.Food.Img obj,
            JsonTextReader reader)
        {
            string propertyName = (string)reader.Value;
            reader.Read();
            switch (propertyName)
            {
                // Only square and full are kept. Any other image key is passed to
                // HandleUnusedProperty.
                case "square":
                    obj.square = this.AsString(reader);
                    break;
                case "full":
                    obj.full = this.AsString(reader);
                    break;
                default:
                    this.HandleUnusedProperty(reader);
                    break;
            }
        }
    }

    public class FoodDetailResponseServingWrapperBuilder : JsonBuilder<FoodDetailResponse.FoodWrapper.Food.ServingWrapper>
    {
        /// <summary>
        /// Handles the property.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="reader">The reader.</param>
        protected override void HandleProperty(
            FoodDetailResponse.FoodWrapper.Food.ServingWrapper obj,
            JsonTextReader reader)
        {
            string propertyName = (string)reader.Value;
            reader.Read();
            switch (propertyName)
            {
                // The serving value goes to a list builder here. The ObjectToArrayConverter on
                // ServingWrapper.serving plays no part on this path.
                case "serving":
                    obj.serving = new FoodDetailResponseServingListBuilder().Build(reader);
                    break;
                default:
                    this.HandleUnusedProperty(reader);
                    break;
            }
        }
    }

    public class FoodDetailResponseServingListBuilder : JsonListBuilder<FoodDetailResponse.FoodWrapper.Food.ServingWrapper.Serving>
    {
        /// <summary>
        /// Handles the list item.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="reader">The reader.</param>
        protected override void HandleListItem(
            List<FoodDetailResponse.FoodWrapper.Food.ServingWrapper.Serving> obj,
            JsonTextReader reader)
        {
            // Each serving is built by FoodDetailResponseServingItemBuilder and appended, so the
            // list follows the order of the calls.
            var item = new FoodDetailResponseServingItemBuilder().Build(reader);
            obj.Add(item);
        }
    }
}

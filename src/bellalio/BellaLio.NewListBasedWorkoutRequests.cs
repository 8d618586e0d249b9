/*
 * Fetches details for several movements in one Bearer GET to v1/movements and returns a list of
 * movements. The ids are sent as a single comma-joined ids parameter.
 */
namespace bellalio {
  using System;
  using System.Collections.Generic;

  /*
    v1/movements
    get
  */
  public class ListBasedWorkoutMovementRequest : NewGetRequest {
    public ListBasedWorkoutMovementRequest(List<String> movementIds, String accessToken) :
    base(accessToken, "v1/movements", "Bearer") {
      // These checks run after the base constructor. A null list, a null or empty token, or any
      // null or empty id throws, but an empty list passes.
      if (movementIds == null || accessToken == null || accessToken.Length == 0) {
        throw new ArgumentException("parameters cannot be null or empty " + GetType().Name);
      }
      foreach(string item in movementIds) {
	      if (item == null || item.Length == 0) {
	        throw new ArgumentException("parameters cannot be null or empty " + GetType().Name);
	      }
		  }

      // ["a","b"] becomes "a,b"; an empty list gives an empty ids value.
      string list = string.Join(",", movementIds);
      AddParameter("ids", list);
    }

    public void Execute(Action<List<ListBasedWorkoutMovementResponse>> callback) {
      Execute<List<ListBasedWorkoutMovementResponse>>((response) => {
        if (callback != null) {
          callback(response);
        }
      }, null);
    }
  }
}

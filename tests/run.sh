#!/bin/bash
# Starts the site on a fresh database, drives each job with curl and ends with "N passed, M failed".
cd "$(dirname "$0")/.."
export PORT=${PORT:-8090}
B=http://127.0.0.1:$PORT DB=src/App_Data/Database1.sqlite T=$(mktemp -d) pass=0 fail=0
[ -f $DB ] && mv $DB $T/kept.sqlite
setsid ./start.sh > $T/site.log 2>&1 &
SITE=$!
finish() {
    kill -- -$SITE; wait; rm -f $DB src/image/test-*
    [ -f $T/kept.sqlite ] && mv $T/kept.sqlite $DB
}
trap finish EXIT
for i in $(seq 300); do curl -sf $B/ > /dev/null && break; sleep 1; done

check() { if eval "$2" > /dev/null; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAIL: $1"; fi; }
get() { curl -s -b $T/c -c $T/c "$B/$@"; }
goes() { curl -s -o /dev/null -w '%{redirect_url}' -b $T/c -c $T/c "$@"; }
sql() { sqlite3 $DB "$1"; }

check "start: / shows the login page" 'get "" | grep "action=\"/Home/Login\""'

get Home/SIGNUP | grep -q 'name="CellNo"' && for u in ali sara; do goes -d "UserName=$u&Password=pw-$u&Name=N&Cnic=1&Country=PK&CellNo=1" $B/Home/SIGNUP; done > $T/out
check "sign-up saves customers and goes to Login" '[ "$(sql "SELECT UserName FROM Customers" | xargs)" = "ali sara" ] && grep -c Home/Login $T/out'
check "username check" '[ "$(get "Home/CheckUserName?Username=sara")$(get "Home/CheckUserName?Username=zoe")" = truefalse ]'

check "customer login, wrong password, unknown user, logout" '
    [ "$(goes -d "UserName=ali&Password=pw-sara" $B/Home/Login)" = $B/Home/Login ] && ! get Customer/Main | grep "Welcome ali" &&
    [ "$(goes -d "UserName=zoe&Password=pw-ali" $B/Home/Login)" = $B/Home/Login ] &&
    [ "$(goes -d "UserName=ali&Password=pw-ali" $B/Home/Login)" = $B/Customer/Main ] &&
    get Customer/Main | grep "Welcome ali" && get Home/Login && ! get Customer/Main | grep "Welcome ali"'
check "customer pages" 'get Customer/Index | grep Customer/Main && get Customer/Contact | grep Contact && get Customer/Contact1 | grep Contact'

sql "INSERT INTO Admins (UserName, Password) VALUES ('admin', 'pw-admin'), ('andy', 'pw-andy')"
check "admin login and wrong password" '
    [ "$(goes -d "UserName=admin&Password=pw-andy" $B/Admin/AdminLogin)" = $B/Admin/AdminLogin ] &&
    [ "$(goes -d "UserName=admin&Password=pw-admin" $B/Admin/AdminLogin)" = $B/Admin/FileUploading ]'
check "admin pages and se" 'get Admin/Index | grep Admin/se && get Admin/AdminDashBoard | grep Admin/DeleteProduct && get Admin/se | grep "<li>andy" && get Admin/se | grep "<li>admin"'

head -c 300 /dev/urandom > $T/test-lamp.png
for p in "Desk Lamp:lamp" "Ceiling Fan:fan" "Wall Light:light"; do get Admin/FileUploading -F "ProductName=${p%:*}" -F ProductType=${p#*:} -F file=@$T/test-lamp.png\;filename=test-${p#*:}.png; done > /dev/null
check "upload form, file and product; none without admin login, for a non-image file or on opening the form" 'get Admin/FileUploading | grep multipart/form-data && cmp src/image/test-lamp.png $T/test-lamp.png && get image/test-fan.png | cmp - $T/test-lamp.png &&
    [ "$(sql "SELECT ProductName, Image FROM Products WHERE ProductType = '\''fan'\''")" = "Ceiling Fan|test-fan.png" ] &&
    [ "$(curl -s -o /dev/null -w "%{redirect_url}" -F ProductName=Iron -F file=@$T/test-lamp.png\;filename=test-iron.png $B/Admin/FileUploading)" = $B/Admin/AdminLogin ] &&
    get Admin/FileUploading -F ProductName=Note -F file=@$T/test-lamp.png\;filename=test-note.txt | grep multipart/form-data &&
    [ ! -e src/image/test-note.txt ] && [ ! -e src/image/test-iron.png ] && [ "$(sql "SELECT COUNT(*) FROM Products")" = 3 ]'
check "catalogue and categories" '
    get Customer/ProductsPage | grep "Desk Lamp" && get Customer/ProductsPage | grep "/image/test-fan.png" && get Customer/ProductsPage | grep "Wall Light" &&
    get Customer/Lamps | grep "Desk Lamp" && ! get Customer/Lamps | grep Fan && get Customer/Fans | grep "Ceiling Fan" &&
    ! get Customer/Fans | grep Lamp && get Customer/Lights | grep "Wall Light" && ! get Customer/Lights | grep Lamp && ! get Customer/Irons | grep "<li"'
check "search form, Search2, Search3, JSON and no match" '
    get Customer/Search1 | grep "action=\"/Customer/Search2\"" && get Customer/Search2 -d ProductName=desk | grep "Desk Lamp" &&
    ! get Customer/Search2 -d ProductName=desk | grep Fan && get "Customer/Search3?search=Fan" | grep "Ceiling Fan" &&
    ! get "Customer/Search3?search=Fan" | grep Lamp && [ "$(get "Customer/Search?search=xyz")" = "[]" ] &&
    get "Customer/Search?search=Lamp" | grep "\"ProductType\":\"lamp\""'

id=$(sql "SELECT Id FROM Customers WHERE UserName = 'sara'")
check "profile update, of the logged-in customer only" 'get Customer/UpdateCustomerProfile | grep "name=\"CellNo\"" && goes -d "UserName=sara&Password=pw-sara" $B/Home/Login &&
    get Customer/UpdateCustomerProfile1 -d "Id=$id&UserName=sara2&Password=p2&Name=Sara&Cnic=42&Country=UK&CellNo=77" | grep "Welcome sara2" &&
    get Customer/UpdateCustomerProfile1 -d "Id=$((id - 1))&UserName=ali&Password=p2&Name=Sara&Cnic=42&Country=UK&CellNo=77" | grep "An error occurred" &&
    [ "$(sql "SELECT * FROM Customers WHERE Id = $id")" = "$id|sara2|p2|Sara|42|UK|77" ] && [ "$(sql "SELECT Name FROM Customers WHERE UserName = '\''ali'\''")" = N ]'

fan=$(sql "SELECT ProductId FROM Products WHERE ProductType = 'fan'")
check "delete product, not without admin login" 'get Admin/DeleteProduct | grep ProductId &&
    [ "$(curl -s -o /dev/null -w "%{redirect_url}" -d ProductId=$fan $B/Admin/DeleteProduct1)" = $B/Admin/AdminLogin ] && get Customer/Fans | grep "Ceiling Fan" && get Admin/DeleteProduct1 -d ProductId=$fan | grep "Add product" &&
    ! get Customer/ProductsPage | grep Fan && get Customer/ProductsPage | grep "Desk Lamp"'
check "error page for an unknown product" 'get Admin/DeleteProduct1 -d ProductId=999 | grep "An error occurred"'

echo "$pass passed, $fail failed"
[ $fail = 0 ]
